/*
 * Builds the item template for the article's tag list: each tag becomes a white frame around a
 * rounded dark-gray pill with uppercase white text, and tapping it sends that tag to the page's
 * TagTappedCommand.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
	public partial class JournalArticleDetailPage : JournalArticleDetailPageXaml
	{
		private DataTemplate LoadDataTemplate()
		{
			return new DataTemplate(() =>
			{
				var tapGestureRecognizer = new TapGestureRecognizer();
				// The page is the explicit source here because inside the template the binding
				// context is the tag item, so the path would otherwise resolve against the tag.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding()
				{
					Source = thisJournalArticleDetailPage,
					Path = "BindingContext.TagTappedCommand"
				});
				// Path "." passes the whole bound tag item as the command parameter.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding()
				{
					Path = "."
				});

				var label = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 14,
					TextColor = Color.White,
					TextTransform = TextTransform.Uppercase
				};
				label.SetBinding(Label.TextProperty, new Binding()
				{
					Path = "TagName",
				});

				// The tap recognizer sits on the outer frame, so taps on its padding also count.
				return new Xamarin.Forms.Frame
				{
					BackgroundColor = Color.White,
					Padding = new Thickness(4, 4),
					
					HasShadow = false,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					GestureRecognizers =
					{
						tapGestureRecognizer
					},
					Content = new Frame
					{
						BackgroundColor = Color.DarkGray,
						Padding = new Thickness(10, 2, 10, 2),
						HasShadow = false,
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.Center,
						CornerRadius = 12,
						Content = label
					}
				};
			});

		}

	}


}
