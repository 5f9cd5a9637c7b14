/*
 * Builds each carousel card in code: a one-column flow list whose rows are the place's comments
 * and whose header holds the place's image, texts and tappable actions. Everything binds by path
 * to the card's own binding context. The comment list's first-row events, the finished HTML
 * description and the first-opinion tap go to handlers on the owning page through root.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.ContentViews;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
	public partial class TravelInPlaceDetailCarouselPage
	{
		/// <summary>
		/// Builds one card of the place carousel: the place's detail list (header with the place's
		/// data and actions, then its comments), bound to that place's TravelInPlaceDetailViewModel.
		/// The page's handlers are wired to each card, so the comment bar and the HTML description
		/// follow the card in view.
		/// </summary>
		private sealed class PlaceItemTemplateLoader
		{
			public object[] parentValues;
			public TravelInPlaceDetailCarouselPage root;

			public object LoadDataTemplate()
			{
				var placeListView = new ArticleDetailFlowListView
				{
					FlowColumnCount = 1,
					HasUnevenRows = true,
					FlowLastItemAppearingOffset = 3,
					SeparatorVisibility = SeparatorVisibility.None,
					IsPullToRefreshEnabled = true,
					FlowColumnTemplate = new TravelInCommentsTemplateSelector()
				};
				// These bindings name paths on the card's binding context with no explicit source,
				// so a misspelt path does not fail at compile time; the view simply shows nothing.
				placeListView.SetBinding(FlowListView.FlowItemsSourceProperty, "Comments");
				placeListView.SetBinding(FlowListView.FlowLastItemAppearingCommandProperty, "LoadMoreCommentsCommand");
				placeListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
				placeListView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
				// The first comment row appearing and disappearing is reported to the page; every
				// card uses the same two page handlers, since root is the same page.
				placeListView.OnFirstItemAppearing += root.OnFirstCommentAppearing;
				placeListView.OnFirstItemDisappearing += root.OnFirstCommentDisappearing;

				var header = new StackLayout { Spacing = 10, Padding = new Thickness(0, 0, 0, 20) };

				// RetryCount 0 means a failed image is not fetched again, and the transparent
				// placeholder keeps the 200-high area empty while it loads.
				var image = new CachedImage
				{
					HeightRequest = 200,
					Aspect = Aspect.AspectFill,
					DownsampleToViewSize = true,
					LoadingPlaceholder = "transparent_pixel.png",
					RetryCount = 0
				};
				image.SetBinding(CachedImage.SourceProperty, "TravelInPlaceItem.Image.Original");
				header.Children.Add(image);

				header.Children.Add(CreateLabel<InetLabelBold>("TravelInPlaceItem.Name"));
				header.Children.Add(CreateLabel<InetLabel>("TravelInPlaceItem.Subtitle"));

				var rating = CreateLabel<InetLabel>("TravelInPlaceItem.Rating");
				var ratingTap = new TapGestureRecognizer();
				ratingTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenRatingPopupCommand");
				rating.GestureRecognizers.Add(ratingTap);
				header.Children.Add(rating);

				var description = new HtmlLabelContent { Margin = new Thickness(20, 0) };
				// On iOS the description starts hidden; on other platforms it is shown at once.
				if (Device.RuntimePlatform == Device.iOS)
				{
					// Shown by the page once its HTML is drawn.
					description.IsVisible = false;
				}
				description.SetBinding(Label.TextProperty, "TravelInPlaceItem.Description");
				// The handler lives on the page, so one method serves the description of every
				// card.
				description.OnHtmlCreationFinished += root.OnHtmlDescriptionCreationFinished;
				header.Children.Add(description);

				// Each tappable row binds its command and parameter separately: the address row
				// shows the address text but passes the Location value to MapTapCommand.
				header.Children.Add(CreateTappableLabel("TravelInPlaceItem.Address", "MapTapCommand", "TravelInPlaceItem.Location"));
				header.Children.Add(CreateTappableLabel("TravelInPlaceItem.Telephone", "PhoneTapCommand", "TravelInPlaceItem.Telephone"));
				header.Children.Add(CreateTappableLabel("TravelInPlaceItem.Url", "OpenUriTapCommand", "TravelInPlaceItem.Url"));
				header.Children.Add(CreateLabel<InetLabel>("TravelInPlaceItem.AmbassadorUsername"));
				header.Children.Add(CreateLabel<InetLabel>("TravelInPlaceItem.AmbassadorDescription"));
				header.Children.Add(CreateLabel<InetLabel>("TravelInPlaceItem.CountComments"));

				// Shown while the place allows comments and has none: a tap opens the page's comment box.
				var firstOpinion = new InetLabel { Margin = new Thickness(20, 0), HorizontalTextAlignment = TextAlignment.Center, Text = TextResources.inet_place_detail_first_opinion };
				firstOpinion.SetBinding(VisualElement.IsVisibleProperty, "NoComments");
				var firstOpinionTap = new TapGestureRecognizer();
				firstOpinionTap.Tapped += root.OnFirstOpinionTapped;
				firstOpinion.GestureRecognizers.Add(firstOpinionTap);
				header.Children.Add(firstOpinion);

				// The place details are the list's header, so they scroll together with the
				// comments instead of staying fixed above them.
				placeListView.Header = header;
				return placeListView;
			}

			/// <summary>
			/// Every header text is centred with a 20-wide side margin; T picks the label style,
			/// bold for the name.
			/// </summary>
			private static T CreateLabel<T>(string path) where T : Label, new()
			{
				var label = new T { Margin = new Thickness(20, 0), HorizontalTextAlignment = TextAlignment.Center };
				label.SetBinding(Label.TextProperty, path);
				return label;
			}

			/// <summary>
			/// textPath sets what is shown, commandPath the command run on tap, and parameterPath
			/// the value passed to it.
			/// </summary>
			private static Label CreateTappableLabel(string textPath, string commandPath, string parameterPath)
			{
				var label = CreateLabel<InetLabel>(textPath);
				var tap = new TapGestureRecognizer();
				tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
				tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, parameterPath);
				label.GestureRecognizers.Add(tap);
				return label;
			}
		}
	}
}
