/*
 * Builds the row template for a hashtag list: a 60-unit icon column and a star-width text column,
 * over a 1-unit separator row that spans both. Two copies of the hashtag icon share the first
 * cell, and app-theme visibility shows only one of them at a time. The label text binds to Hashtag
 * through a converter found first in the page's resources, then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.InStories.Pages
{
	public partial class ISFeedEditPage : ISFeedEditPageXaml
	{
		private DataTemplate CreateHashtagTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid { RowSpacing = 0 };
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

				var darkThemeIcon = CreateHashtagIcon();
				// SetOnAppTheme takes the light value first and the dark value second, so this
				// copy is visible only under the dark theme.
				darkThemeIcon.SetOnAppTheme(VisualElement.IsVisibleProperty, false, true);
				grid.Children.Add(darkThemeIcon, 0, 0);

				var lightThemeIcon = CreateHashtagIcon();
				lightThemeIcon.ThemeIsApplied = false;
				lightThemeIcon.SetOnAppTheme(VisualElement.IsVisibleProperty, true, false);
				grid.Children.Add(lightThemeIcon, 0, 0);

				var hashtagLabel = new InStoriesLabel
				{
					VerticalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 5, 0, 0)
				};
				// If the converter key is not found, FindStaticResource returns null and the
				// binding shows the Hashtag value unconverted.
				hashtagLabel.SetBinding(Label.TextProperty, new Binding("Hashtag",
					converter: FindStaticResource("StringCaseConverter") as IValueConverter,
					converterParameter: "c"));
				hashtagLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
				hashtagLabel.SetDynamicResource(Label.FontSizeProperty, "14MonumentGroteskSize");
				grid.Children.Add(hashtagLabel, 1, 0);

				var separator = new BoxView
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryColor");
				Grid.SetColumnSpan(separator, 2);
				// Row 1 is the fixed 1-unit row, so the box draws as a thin line under both
				// columns.
				grid.Children.Add(separator, 0, 1);

				return grid;
			});
		}

		private static InetIcon CreateHashtagIcon()
		{
			var icon = new InetIcon
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = 30,
				Margin = new Thickness(10)
			};
			icon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_hashtag.png"));
			return icon;
		}

		/// <summary>
		/// Page resources win over application resources for the same key, and the result is null
		/// when neither holds the key.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
