/*
 * Builds, in code, the item template for a list of sections. Each item is a grid in which a cached
 * image, a two-line centred text block and a podcast strip all share row 0, so they are drawn on
 * top of one another. The podcast strip sits at the bottom because its VerticalOptions is End.
 * CreateJoinLifeSectionTemplate lays out each item and calls CreateCenteredLabel once per text
 * line.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Service;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using static CarouselView.FormsPlugin.Abstractions.IndicatorsShape;

namespace Brarovo.Solrivik.Pages
{
	public partial class JoinLifeIndexPage : JoinLifeIndexPageXaml
	{
		private static DataTemplate CreateJoinLifeSectionTemplate()
		{
			// The factory runs once per item, so each item gets its own controls, whose bindings
			// resolve against that item.
			return new DataTemplate(() =>
			{
				var sectionGrid = new Grid
				{
					Margin = new Thickness(20, 0, 20, 50)
				};
				// Row 6 only affects the grid's place in a parent Grid; inside it, no child sets a
				// row other than 0.
				Grid.SetRow(sectionGrid, 6);
				sectionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var image = new CachedImage
				{
					Aspect = Aspect.AspectFit,
					ErrorPlaceholder = "no_photo.png",
					LoadingPlaceholder = "transparent_pixel.png",
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(image, 0);
				// The nested path needs each item to expose ImageMediaItem with an ImageUrl
				// property.
				image.SetBinding(CachedImage.SourceProperty, "ImageMediaItem.ImageUrl");
				sectionGrid.Children.Add(image);

				var textGrid = new Grid
				{
					VerticalOptions = LayoutOptions.Center,
					Padding = new Thickness(30, 20)
				};
				textGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				textGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				textGrid.Children.Add(CreateCenteredLabel(0, "14HelveticaSize", "Subtitle"));
				textGrid.Children.Add(CreateCenteredLabel(1, "21HelveticaSize", "Title"));
				sectionGrid.Children.Add(textGrid);

				var podcastSection = new JoinLifePodcastSectionView
				{
					VerticalOptions = LayoutOptions.End,
					Margin = new Thickness(0, 0, 0, 29)
				};
				// The "." path passes the whole item, not one of its properties, to the podcast
				// view.
				podcastSection.SetBinding(JoinLifePodcastSectionView.JoinLifePodcastSectionProperty, ".");
				sectionGrid.Children.Add(podcastSection);

				return sectionGrid;
			});
		}

		private static InetLabel CreateCenteredLabel(int row, string fontSizeKey, string textPath)
		{
			var label = new InetLabel
			{
				Margin = new Thickness(0, 0, 0, 0),
				TextColor = Color.White,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(label, row);
			label.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMdCn");
			// fontSizeKey names a resource looked up dynamically, so the size follows later
			// changes to that resource entry.
			label.SetDynamicResource(Label.FontSizeProperty, fontSizeKey);
			label.SetBinding(Label.TextProperty, textPath);
			return label;
		}
	}
}
