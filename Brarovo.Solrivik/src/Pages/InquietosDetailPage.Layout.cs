/*
 * Builds the detail page in code as a three-row grid: a navigation bar, a pull-to-refresh comment
 * list, and a bottom comment box. The list's header shows the item's name, image, likes, comments,
 * interview, video and images. Controls bind by property path to the page's BindingContext.
 */
using CarouselView.FormsPlugin.Abstractions;
using CarouselViewControl = CarouselView.FormsPlugin.Abstractions.CarouselViewControl;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Behaviors;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InquietosDetailPage : InquietosDetailPageXaml
    {
        private Grid MainGrid;
        private InetNavigationBar NavigationBar;
        private ArticleDetailFlowListView DataFlowListView;
        private InetLabel Inlet;
        private Grid LikeGrid;
        private Grid CommentsGrid;
        private Grid WhiteSpaceNoInterview;
        private CarouselViewControl CarouselView;
        private Grid CarouselIndicatorGrid;
        private CachedImage SingleCarouselImage;
        private Grid TextCommentGrid;
        private ExpandableEditor ExpandableEditor;

        /// <summary>
        /// Reads from application-wide resources, not this page's Resources; a missing key or a
        /// wrong type throws.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// The header grid must be filled before it becomes the list's Header, and Content is set
        /// last, once the tree is complete.
        /// </summary>
        private void InitializeComponent()
        {
            var stringCaseConverter = new StringCaseConverter();
            var nullOrEmptyBooleanConverter = new NullOrEmptyBooleanConverter();
            Resources = new ResourceDictionary
            {
                { "StringCaseConverter", stringCaseConverter },
                { "NullOrEmptyBooleanConverter", nullOrEmptyBooleanConverter }
            };
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            MainGrid = new Grid { RowSpacing = 0 };

            var contentGrid = new Grid { RowSpacing = 0, BackgroundColor = Color.Transparent };
            CompressedLayout.SetIsHeadless(contentGrid, true);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Navigation bar
            NavigationBar = new InetNavigationBar();
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetBinding(InetNavigationBar.NavigationPageProperty, "Navigation");
            NavigationBar.SetValue(InetNavigationBar.LeftIconActionProperty, InetNavigationBar.NavigationAction.Back);
            NavigationBar.SetValue(InetNavigationBar.RightIconActionProperty, InetNavigationBar.NavigationAction.Search);
            NavigationBar.SetValue(InetNavigationBar.ShowLogoProperty, false);
            NavigationBar.SetBinding(InetNavigationBar.TitleProperty, "Title");
            NavigationBar.NavigationTheme = default(Brarovo.Solrivik.Comun.Utils.Theme);
            contentGrid.Children.Add(NavigationBar);

            // Comments list
            DataFlowListView = new ArticleDetailFlowListView();
            Grid.SetRow(DataFlowListView, 1);
            DataFlowListView.SetValue(DLToolkit.Forms.Controls.FlowListView.FlowColumnCountProperty, (int?)1);
            DataFlowListView.HasUnevenRows = true;
            DataFlowListView.SetBinding(DLToolkit.Forms.Controls.FlowListView.FlowItemsSourceProperty, "InquietoComments");
            DataFlowListView.SetBinding(Brarovo.Solrivik.Comun.Controls.FlowListView.FlowLastItemAppearingCommandProperty, "LoadMoreCommentsCommand");
            DataFlowListView.SetValue(Brarovo.Solrivik.Comun.Controls.FlowListView.FlowLastItemAppearingOffsetProperty, 3);
            DataFlowListView.SeparatorVisibility = SeparatorVisibility.None;
            DataFlowListView.IsPullToRefreshEnabled = true;
            DataFlowListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            DataFlowListView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            DataFlowListView.SetValue(DLToolkit.Forms.Controls.FlowListView.FlowColumnTemplateProperty, new InquietosCommentsTemplateSelector());

            // Header
            var headerGrid = new Grid { RowSpacing = 0 };
            headerGrid.SetBinding(VisualElement.IsVisibleProperty, "LoadedData");
            CompressedLayout.SetIsHeadless(headerGrid, true);
            for (int row = 0; row < 13; row++)
            {
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var nameLabel = new InetLabel();
            Grid.SetRow(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, "InquietosDetailItem.Name");
            nameLabel.Style = GetResource<Style>("InetTitleBoldStyle");
            nameLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            nameLabel.HorizontalTextAlignment = TextAlignment.Center;
            nameLabel.FontSize = 40;
            nameLabel.LineHeight = 0.85;
            nameLabel.TextColor = GetResource<Color>("ColorMostazaLightTitle");
            nameLabel.Margin = Device.RuntimePlatform == Device.iOS
                ? new Thickness(50, 30, 50, 0)
                : Device.RuntimePlatform == Device.Android ? new Thickness(50, 10, 50, 0) : default(Thickness);
            headerGrid.Children.Add(nameLabel);

            var workplaceLabel = new InetLabel();
            Grid.SetRow(workplaceLabel, 1);
            workplaceLabel.SetBinding(Label.TextProperty, "InquietosDetailItem.Workplace");
            workplaceLabel.SetDynamicResource(Label.FontFamilyProperty, "SerifFontFamilyItalicName");
            workplaceLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            workplaceLabel.HorizontalTextAlignment = TextAlignment.Center;
            workplaceLabel.TextColor = GetResource<Color>("ColorMostazaLightTitle");
            workplaceLabel.SetDynamicResource(Label.FontSizeProperty, "14SerifSize");
            headerGrid.Children.Add(workplaceLabel);

            var mainImageGrid = new Grid { Margin = new Thickness(0, 40) };
            Grid.SetRow(mainImageGrid, 2);
            var mainImage = new CachedImage
            {
                LoadingPlaceholder = "transparent_pixel.png",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 220,
                Aspect = Aspect.AspectFill,
                RetryCount = 0,
                DownsampleToViewSize = true
            };
            mainImage.SetBinding(CachedImage.SourceProperty, "InquietosDetailItem.Image.Original");
            mainImageGrid.Children.Add(mainImage);
            headerGrid.Children.Add(mainImageGrid);

            var titleLabel = new InetLabelBold();
            Grid.SetRow(titleLabel, 3);
            titleLabel.SetBinding(Label.TextProperty, "InquietosDetailItem.Title");
            titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            titleLabel.FontSize = 18;
            titleLabel.Margin = new Thickness(20, 10, 20, 0);
            headerGrid.Children.Add(titleLabel);

            Inlet = new InetLabel();
            Grid.SetRow(Inlet, 4);
            Inlet.SetBinding(Label.TextProperty, "InquietosDetailItem.Description");
            Inlet.Style = GetResource<Style>("InetLabelGrayStyle");
            Inlet.HorizontalTextAlignment = TextAlignment.Center;
            Inlet.HorizontalOptions = LayoutOptions.Center;
            Inlet.Margin = new Thickness(20, 30);
            headerGrid.Children.Add(Inlet);

            // Likes and comments
            var interactionsGrid = new Grid
            {
                Margin = new Thickness(20, 0, 20, 40),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(interactionsGrid, 5);
            interactionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            interactionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            LikeGrid = new Grid { Padding = new Thickness(5, 0) };
            Grid.SetColumn(LikeGrid, 0);
            LikeGrid.SetBinding(Element.ClassIdProperty, "InquietosDetailItem.IdInquieto");
            LikeGrid.SetBinding(VisualElement.IsVisibleProperty, "InquietosDetailItem.AllowLikes");
            LikeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            LikeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var likeTap = new TapGestureRecognizer();
            likeTap.SetBinding(TapGestureRecognizer.CommandProperty, "LikeNewsCommand");
            LikeGrid.GestureRecognizers.Add(likeTap);

            var likeIcon = new InetIcon { WidthRequest = 15 };
            Grid.SetColumn(likeIcon, 0);
            likeIcon.SetBinding(Image.SourceProperty, "InquietosDetailItem.LikeImage");
            LikeGrid.Children.Add(likeIcon);

            var likesLabel = new InetLabel();
            Grid.SetColumn(likesLabel, 1);
            likesLabel.SetBinding(Label.TextProperty, "InquietosDetailItem.CountLikes");
            LikeGrid.Children.Add(likesLabel);
            interactionsGrid.Children.Add(LikeGrid);

            CommentsGrid = new Grid { Padding = new Thickness(5, 0) };
            Grid.SetColumn(CommentsGrid, 1);
            CommentsGrid.SetBinding(VisualElement.IsVisibleProperty, "InquietosDetailItem.AllowComments");
            CommentsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            CommentsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var commentsTap = new TapGestureRecognizer();
            commentsTap.Tapped += GoToComments;
            CommentsGrid.GestureRecognizers.Add(commentsTap);

            var commentsIcon = new InetIcon { WidthRequest = 15 };
            Grid.SetColumn(commentsIcon, 0);
            commentsIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_comments.png"));
            CommentsGrid.Children.Add(commentsIcon);

            var commentsLabel = new InetLabel();
            Grid.SetColumn(commentsLabel, 1);
            commentsLabel.SetBinding(Label.TextProperty, "InquietosDetailItem.CountComments");
            CommentsGrid.Children.Add(commentsLabel);
            interactionsGrid.Children.Add(CommentsGrid);
            headerGrid.Children.Add(interactionsGrid);

            var separator = new Grid
            {
                HeightRequest = 1,
                BackgroundColor = Color.Black,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(separator, 6);
            headerGrid.Children.Add(separator);

            // Interview
            WhiteSpaceNoInterview = new Grid
            {
                HeightRequest = 1,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(20, 35, 20, 0)
            };
            Grid.SetRow(WhiteSpaceNoInterview, 7);
            Grid.SetRowSpan(WhiteSpaceNoInterview, 2);
            WhiteSpaceNoInterview.SetBinding(VisualElement.IsVisibleProperty, new Binding("InquietosDetailItem.Interview", converter: nullOrEmptyBooleanConverter));
            headerGrid.Children.Add(WhiteSpaceNoInterview);

            var interviewLabel = new InetLabel();
            Grid.SetRow(interviewLabel, 7);
            interviewLabel.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "inquietos_interview" }).ProvideValue(null);
            interviewLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("InquietosDetailItem.Interview", converter: nullOrEmptyBooleanConverter, converterParameter: "true"));
            interviewLabel.FontSize = 22;
            interviewLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            interviewLabel.HorizontalTextAlignment = TextAlignment.Center;
            interviewLabel.Margin = new Thickness(20, 35, 20, 0);
            interviewLabel.Style = GetResource<Style>("InetTitleBoldStyle");
            headerGrid.Children.Add(interviewLabel);

            var dateLabel = new InetLabel();
            Grid.SetRow(dateLabel, 8);
            dateLabel.SetBinding(Label.TextProperty, new Binding("InquietosDetailItem.DateWithTextMonth", converter: stringCaseConverter, converterParameter: "c"));
            dateLabel.FontSize = 12;
            dateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("InquietosDetailItem.Interview", converter: nullOrEmptyBooleanConverter, converterParameter: "true"));
            dateLabel.Style = GetResource<Style>("InetLabelGrayStyle");
            dateLabel.HorizontalTextAlignment = TextAlignment.Center;
            dateLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            dateLabel.Margin = new Thickness(20, 0, 20, 30);
            headerGrid.Children.Add(dateLabel);

            var headlineLabel = new InetLabel();
            Grid.SetRow(headlineLabel, 9);
            headlineLabel.SetBinding(Label.TextProperty, "InquietosDetailItem.Headline");
            headlineLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            headlineLabel.HorizontalTextAlignment = TextAlignment.Center;
            headlineLabel.Style = GetResource<Style>("InetTitleStyle");
            headlineLabel.Margin = new Thickness(20, 0);
            headerGrid.Children.Add(headlineLabel);

            // Video
            var videoGrid = new Grid
            {
                Margin = new Thickness(0, 50, 0, 30),
                HeightRequest = 210
            };
            Grid.SetRow(videoGrid, 10);
            videoGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("InquietosDetailItem.VideoItem", converter: nullOrEmptyBooleanConverter, converterParameter: "true"));
            var videoTap = new TapGestureRecognizer();
            videoTap.SetBinding(TapGestureRecognizer.CommandProperty, "VideoCommand");
            videoGrid.GestureRecognizers.Add(videoTap);

            var videoThumbnail = new CachedImage
            {
                LoadingPlaceholder = "transparent_pixel.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,
                RetryCount = 0
            };
            videoThumbnail.SetBinding(CachedImage.SourceProperty, "InquietosDetailItem.VideoItem.UrlThumbnail");
            videoGrid.Children.Add(videoThumbnail);

            var videoShade = new BoxView
            {
                Opacity = 0.4,
                BackgroundColor = Color.Black,
                InputTransparent = true
            };
            videoGrid.Children.Add(videoShade);

            var playIcon = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                RetryCount = 0,
                Source = "ic_play.png",
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                InputTransparent = true
            };
            videoGrid.Children.Add(playIcon);
            headerGrid.Children.Add(videoGrid);

            var interviewLayout = new BindableStackLayout();
            Grid.SetRow(interviewLayout, 11);
            interviewLayout.SetBinding(BindableStackLayout.ItemsSourceProperty, "InquietosDetailItem.Interview");
            interviewLayout.SetValue(BindableStackLayout.ItemTemplateProperty, new DataTemplate(CreateQuestionAnswerView));
            headerGrid.Children.Add(interviewLayout);

            // Images
            var imagesGrid = new Grid { Margin = new Thickness(0, 40, 0, 10) };
            Grid.SetRow(imagesGrid, 12);
            imagesGrid.SetBinding(VisualElement.IsVisibleProperty, "HasImages");

            var carouselGrid = new Grid { RowSpacing = 0 };
            carouselGrid.SetBinding(VisualElement.IsVisibleProperty, "IsCarouselVisible");
            carouselGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(250) });
            carouselGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            CarouselView = new CarouselViewControl();
            Grid.SetRow(CarouselView, 0);
            CarouselView.SetValue(CarouselViewControl.ShowIndicatorsProperty, false);
            CarouselView.SetValue(CarouselViewControl.ShowArrowsProperty, false);
            CarouselView.SetValue(CarouselViewControl.OrientationProperty, CarouselViewOrientation.Horizontal);
            CarouselView.SetValue(CarouselViewControl.InterPageSpacingProperty, 10);
            CarouselView.SetBinding(CarouselViewControl.ItemsSourceProperty, "InquietosDetailItem.Carousel");
            CarouselView.HorizontalOptions = LayoutOptions.FillAndExpand;
            CarouselView.SetValue(CarouselViewControl.ItemTemplateProperty, new DataTemplate(CreateCarouselImageView));
            carouselGrid.Children.Add(CarouselView);

            CarouselIndicatorGrid = new Grid
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(CarouselIndicatorGrid, 1);
            carouselGrid.Children.Add(CarouselIndicatorGrid);
            imagesGrid.Children.Add(carouselGrid);

            var singleImageGrid = new Grid { HeightRequest = 250 };
            singleImageGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSingleCarouselImageVisible");
            SingleCarouselImage = new CachedImage
            {
                LoadingPlaceholder = "transparent_pixel.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill
            };
            SingleCarouselImage.SetBinding(CachedImage.SourceProperty, "SingleCarouselImage.Original");
            singleImageGrid.Children.Add(SingleCarouselImage);
            imagesGrid.Children.Add(singleImageGrid);
            headerGrid.Children.Add(imagesGrid);

            DataFlowListView.Header = headerGrid;
            contentGrid.Children.Add(DataFlowListView);

            // Comment box
            TextCommentGrid = new Grid { Padding = new Thickness(15) };
            TextCommentGrid.SetBinding(VisualElement.IsVisibleProperty, "TextCommentGridVisible");
            Grid.SetRow(TextCommentGrid, 2);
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
            ExpandableEditor = new ExpandableEditor { VerticalOptions = LayoutOptions.Fill };
            ExpandableEditor.SetBinding(Editor.TextProperty, "CommentText", BindingMode.TwoWay);
            ExpandableEditor.Style = GetResource<Style>("ISExpandableEditorStyle");
            ExpandableEditor.Behaviors.Add(new EditorLengthValidator { MaxLength = 200 });
            editorGrid.Children.Add(ExpandableEditor);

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

            var sendIcon = new CachedImage
            {
                WidthRequest = 24,
                HeightRequest = 24,
                Margin = new Thickness(0, 5),
                VerticalOptions = LayoutOptions.End,
                Source = "ic_send_circle.png"
            };
            sendGrid.Children.Add(sendIcon);
            TextCommentGrid.Children.Add(sendGrid);
            contentGrid.Children.Add(TextCommentGrid);

            MainGrid.Children.Add(contentGrid);
            Content = MainGrid;
        }
    }
}
