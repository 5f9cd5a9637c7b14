/*
 * Builds in code the view tree for a podcast section: an image, a centred subtitle and title, and
 * a podcast section view, all in one grid cell. Each call returns a fresh container whose children
 * bind to its BindingContext once one is set. Because every child sits in the single Auto row,
 * later children draw over earlier ones.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

namespace Brarovo.Solrivik.Pages
{
	[XamlFilePath("Pages/JoinLife/JoinLifeHomePage.xaml")]
	public partial class JoinLifeHomePage : JoinLifeHomePageXaml
	{
		private static object LoadPodcastSectionTemplate()
		{
			var container = new Grid
			{
				Margin = new Thickness(20d, 0d)
			};
			// This attached row only takes effect when the container is placed inside a parent
			// Grid with at least seven rows.
			Grid.SetRow(container, 6);
			// This is the only row, so the image, text grid and podcast view all default to row 0
			// and overlap in the order they are added.
			container.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var image = new CachedImage
			{
				Aspect = Aspect.AspectFit,
				ErrorPlaceholder = ImageSource.FromFile("no_photo.png"),
				LoadingPlaceholder = ImageSource.FromFile("transparent_pixel.png"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(image, 0);
			// The nested path is resolved against the BindingContext. The transparent pixel shows
			// while the image loads, and no_photo.png shows if loading fails.
			image.SetBinding(CachedImage.SourceProperty, "ImageMediaItem.ImageUrl");
			container.Children.Add(image);

			var textGrid = new Grid
			{
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(30d, 20d)
			};
			textGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			textGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var subtitleLabel = new InetLabel
			{
				Margin = new Thickness(0d, 0d, 0d, 0d),
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(subtitleLabel, 0);
			// Dynamic resources are looked up by key and follow later changes to the resource.
			subtitleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMdCn");
			subtitleLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
			subtitleLabel.SetBinding(Label.TextProperty, "Subtitle");
			textGrid.Children.Add(subtitleLabel);

			var titleLabel = new InetLabel
			{
				Margin = new Thickness(0d, 0d, 0d, 0d),
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(titleLabel, 1);
			titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMdCn");
			titleLabel.SetDynamicResource(Label.FontSizeProperty, "21HelveticaSize");
			titleLabel.SetBinding(Label.TextProperty, "Title");
			textGrid.Children.Add(titleLabel);

			container.Children.Add(textGrid);

			var podcastSection = new JoinLifePodcastSectionView
			{
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0d, 0d, 0d, 29d)
			};
			// The "." path passes the whole BindingContext object, not one of its properties.
			podcastSection.SetBinding(JoinLifePodcastSectionView.JoinLifePodcastSectionProperty, ".");
			container.Children.Add(podcastSection);

			return container;
		}
	}
}
