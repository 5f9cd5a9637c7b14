/*
 * Builds the page's view tree in code: a navigation bar, a card carousel bound to view-model
 * properties, and a hidden comment bar whose send button calls SendCommentOrAnswer.
 */
using Brarovo.Solrivik.Comun.Behaviors;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PanCardView.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Brarovo.Solrivik.ContentViews.InetNavigationBar;
using PanCardView;

namespace Brarovo.Solrivik.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TravelInPlaceDetailCarouselPage : TravelInPlaceDetailCarouselPageXaml
	{
		private Grid MainGrid;
		private InetNavigationBar NavigationBar;
		private CarouselCardsView CarouselControl;
		private Grid TextCommentGrid;
		private ExpandableEditor CommentEditor;

		/// <summary>
		/// The comment bar shares the carousel's row, starts hidden and aligns to that row's
		/// bottom, overlaying the cards.
		/// </summary>
		private void InitializeComponent()
		{
			Resources = new ResourceDictionary
			{
				{ "NullOrEmptyBooleanConverter", new NullOrEmptyBooleanConverter() },
				{ "InverseBooleanConverter", new InverseBooleanConverter() },
				{ "StringCaseConverter", new StringCaseConverter() }
			};
			NavigationPage.SetHasNavigationBar(this, false);
			BackgroundColor = Color.White;

			MainGrid = new Grid { RowSpacing = 0 };
			CompressedLayout.SetIsHeadless(MainGrid, true);

			var contentGrid = new Grid { RowSpacing = 0, BackgroundColor = Color.White };
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			NavigationBar = new InetNavigationBar();
			Grid.SetRow(NavigationBar, 0);
			NavigationBar.SetBinding(InetNavigationBar.NavigationPageProperty, "Navigation");
			NavigationBar.SetValue(InetNavigationBar.LeftIconActionProperty, NavigationAction.Back);
			NavigationBar.SetValue(InetNavigationBar.RightIconActionProperty, NavigationAction.Search);
			NavigationBar.SetBinding(InetNavigationBar.TitleProperty, "Title");
			NavigationBar.NavigationTheme = Theme.Light;
			contentGrid.Children.Add(NavigationBar);

			CarouselControl = new CarouselCardsView();
			CarouselControl.SetBinding(CardsView.ItemsSourceProperty, "TravelInPlaceDetails");
			CarouselControl.ItemDisappearing += OnPlaceItemDisappearing;
			CarouselControl.SetBinding(CardsView.SelectedIndexProperty, "CarouselPosition");
			CarouselControl.SetValue(CardsView.VerticalSwipeThresholdDistanceProperty, 5000d);
			Grid.SetRow(CarouselControl, 1);
			var placeTemplateLoader = new PlaceItemTemplateLoader();
			var placeTemplate = new DataTemplate(placeTemplateLoader.LoadDataTemplate);
			placeTemplateLoader.parentValues = new object[] { placeTemplate, CarouselControl, contentGrid, MainGrid, this };
			placeTemplateLoader.root = this;
			CarouselControl.SetValue(CardsView.ItemTemplateProperty, placeTemplate);
			contentGrid.Children.Add(CarouselControl);

			TextCommentGrid = new Grid
			{
				BackgroundColor = Color.White,
				IsVisible = false,
				Margin = new Thickness(0, 0, 0, -1),
				VerticalOptions = LayoutOptions.End,
				Padding = new Thickness(15)
			};
			Grid.SetRow(TextCommentGrid, 1);
			TextCommentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32) });
			TextCommentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			TextCommentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32) });

			var userImage = new CachedImage
			{
				WidthRequest = 24,
				HeightRequest = 24,
				Margin = new Thickness(0, 5),
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				ErrorPlaceholder = "ic_profile_small.png",
				LoadingPlaceholder = "ic_profile_small.png"
			};
			Grid.SetColumn(userImage, 0);
			userImage.SetBinding(CachedImage.SourceProperty, "UserImage");
			userImage.Transformations.Add(new CircleTransformation());
			TextCommentGrid.Children.Add(userImage);

			var editorGrid = new Grid();
			Grid.SetColumn(editorGrid, 1);
			CommentEditor = new ExpandableEditor { VerticalOptions = LayoutOptions.Fill };
			CommentEditor.Style = (Style)Application.Current.Resources["ISExpandableEditorStyle"];
			CommentEditor.Behaviors.Add(new EditorLengthValidator { MaxLength = 200 });
			editorGrid.Children.Add(CommentEditor);
			var editorBorder = new Border
			{
				InputTransparent = true,
				BackgroundColor = Color.Transparent
			};
			editorBorder.SetValue(Border.BorderColorProperty, Color.Black);
			editorBorder.SetValue(Border.BorderWidthProperty, 1f);
			editorGrid.Children.Add(editorBorder);
			TextCommentGrid.Children.Add(editorGrid);

			var sendGrid = new Grid();
			Grid.SetColumn(sendGrid, 2);
			var sendTap = new TapGestureRecognizer();
			sendTap.Tapped += SendCommentOrAnswer;
			sendGrid.GestureRecognizers.Add(sendTap);
			var sendImage = new CachedImage
			{
				WidthRequest = 24,
				HeightRequest = 24,
				Margin = new Thickness(0, 5),
				VerticalOptions = LayoutOptions.End,
				Source = "ic_send_circle.png"
			};
			sendGrid.Children.Add(sendImage);
			TextCommentGrid.Children.Add(sendGrid);

			contentGrid.Children.Add(TextCommentGrid);
			MainGrid.Children.Add(contentGrid);
			Content = MainGrid;
		}
	}
}
