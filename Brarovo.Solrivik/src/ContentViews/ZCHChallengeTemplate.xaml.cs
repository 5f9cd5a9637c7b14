/*
 * Builds a challenge post card in code: a background picture under a dark gradient shade, an
 * author header, the challenge and nominee texts, a comments link and a footer with date, like and
 * comment counters. Labels and images bind to the binding context, while the options tap takes its
 * command from this view's ParentBindingContext and passes the context as its parameter.
 */
using Brarovo.Solrivik.Comun.Converter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Controls;
using FFImageLoading.Work;
using Brarovo.Solrivik.Comun;
using FFImageLoading.Transformations;
using FFImageLoading.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZCHChallengeTemplate : Grid
    {
        /// <summary>
        /// These fields are set only by InitializeComponent, which the constructor calls once.
        /// </summary>
        private Grid GridImage;
        private CachedImage PostImage;
        private CachedImage SectionImage;
        private InetLabel Username;
        private InetLabel Hashtag;
        private InetLabel GridOptionsLabel;
        private Grid GridOptions;
        private InetLabel RetoText;
        private InetLabel NominadosText;
        private InetLabel Date;

        public ZCHChallengeTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The picture and shade span all six rows of GridImage and are added first, so every later
        /// block draws on top of them.
        /// </summary>
        private void InitializeComponent()
        {
            var shortFormatConverter = new ShortFormatConverter();
            Resources = new ResourceDictionary();
            Resources.Add("ShortFormatConverter", shortFormatConverter);

            GridImage = new Grid
            {
                Margin = new Thickness(0, 0, 0, 10),
                RowSpacing = 0
            };
            GridImage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridImage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            GridImage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridImage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridImage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridImage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Background picture of the post
            PostImage = new CachedImage
            {
                DownsampleUseDipUnits = true,
                LoadingPlaceholder = "transparent_pixel.png",
                ErrorPlaceholder = "img_default_feed.png",
                Aspect = Aspect.AspectFill
            };
            Grid.SetRow(PostImage, 0);
            Grid.SetRowSpan(PostImage, 6);
            PostImage.SetBinding(CachedImage.SourceProperty, "MediaItem.ImageUrl");
            PostImage.SetBinding(CachedImage.DownsampleHeightProperty, "MediaItem.Height");
            GridImage.Children.Add(PostImage);

            // Dark shade over the picture so the white text stays readable
            var shadeBrush = new LinearGradientBrush
            {
                StartPoint = new Point(0.5, 0),
                EndPoint = new Point(0.5, 1)
            };
            shadeBrush.GradientStops.Add(new GradientStop(Color.Black, 0f));
            shadeBrush.GradientStops.Add(new GradientStop(Color.Gray, 0.15f));
            shadeBrush.GradientStops.Add(new GradientStop(Color.Transparent, 0.35f));
            shadeBrush.GradientStops.Add(new GradientStop(Color.Transparent, 0.5f));
            shadeBrush.GradientStops.Add(new GradientStop(Color.Gray, 0.75f));
            shadeBrush.GradientStops.Add(new GradientStop(Color.Black, 1f));
            var shade = new BoxView
            {
                Opacity = 0.5,
                Background = shadeBrush
            };
            Grid.SetRow(shade, 0);
            Grid.SetRowSpan(shade, 6);
            GridImage.Children.Add(shade);

            // Header: author, hashtag and options
            var headerGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0, 25, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            SectionImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 0, 10),
                WidthRequest = 35,
                HeightRequest = 35,
                Aspect = Aspect.AspectFill,
                DownsampleToViewSize = true,
                LoadingPlaceholder = "ic_profile_small_white.png",
                ErrorPlaceholder = "ic_profile_small_white.png"
            };
            Grid.SetRow(SectionImage, 0);
            Grid.SetColumn(SectionImage, 1);
            SectionImage.SetBinding(CachedImage.SourceProperty, "Author.Photo");
            SectionImage.Transformations.Add(new CircleTransformation());
            headerGrid.Children.Add(SectionImage);

            var authorGrid = new Grid { RowSpacing = 0 };
            Grid.SetRow(authorGrid, 0);
            Grid.SetColumn(authorGrid, 2);
            Grid.SetColumnSpan(authorGrid, 2);
            authorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            authorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });

            var usernameGrid = new Grid();
            Grid.SetRow(usernameGrid, 0);
            Username = new InetLabel
            {
                Style = GetAppResource<Style>("LightDateStyleInet"),
                TextTransform = TextTransform.Uppercase,
                TextColor = Color.White
            };
            Username.SetBinding(Label.TextProperty, "Author.UserName");
            SetFont(Username, "NeueHelveticaforZenritorMdCn", "14HelveticaSize");
            usernameGrid.Children.Add(Username);
            authorGrid.Children.Add(usernameGrid);

            var hashtagGrid = new Grid();
            Grid.SetRow(hashtagGrid, 1);
            Hashtag = new InetLabel
            {
                Style = GetAppResource<Style>("LightDateStyleInet"),
                Text = Translate("zch_challenge_hashtag_boost_your_power"),
                TextTransform = TextTransform.Uppercase,
                TextColor = Color.White
            };
            SetFont(Hashtag, "NeueHelveticaforZenritorMdCn", "14HelveticaSize");
            hashtagGrid.Children.Add(Hashtag);
            authorGrid.Children.Add(hashtagGrid);
            headerGrid.Children.Add(authorGrid);

            GridOptionsLabel = new InetLabel
            {
                Margin = new Thickness(0, 0, 20, 0),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "…",
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(GridOptionsLabel, 4);
            SetFont(GridOptionsLabel, "NeueHelveticaforZenritorCn", "24HelveticaSize");
            headerGrid.Children.Add(GridOptionsLabel);

            GridOptions = new Grid
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(GridOptions, 4);
            var optionsTap = new TapGestureRecognizer();
            optionsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext.OptionsPostCommand", source: this));
            optionsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: this));
            GridOptions.GestureRecognizers.Add(optionsTap);
            headerGrid.Children.Add(GridOptions);
            GridImage.Children.Add(headerGrid);

            // Challenge text
            RetoText = new InetLabel
            {
                Margin = new Thickness(26, 0, 26, 5),
                Style = GetAppResource<Style>("TitleLabelStyleInetBold"),
                TextColor = Color.White
            };
            Grid.SetRow(RetoText, 2);
            RetoText.SetBinding(Label.TextProperty, "Reto");
            SetFont(RetoText, "NeueHelveticaforZenritorCn", "16HelveticaSize");
            var retoTap = new TapGestureRecognizer();
            retoTap.Tapped += TextOverflowClickCommand;
            retoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            RetoText.GestureRecognizers.Add(retoTap);
            GridImage.Children.Add(RetoText);

            // Nominees
            NominadosText = new InetLabel
            {
                Margin = new Thickness(26, 5, 26, 5),
                Style = GetAppResource<Style>("TitleLabelStyleInetBold"),
                TextColor = Color.White
            };
            Grid.SetRow(NominadosText, 3);
            NominadosText.SetBinding(Label.TextProperty, "Mentions");
            SetFont(NominadosText, "NeueHelveticaforZenritorCn", "16HelveticaSize");
            GridImage.Children.Add(NominadosText);

            // Link to the comments
            var seeCommentsGrid = new Grid
            {
                Margin = new Thickness(26, 0, 26, 10),
                HeightRequest = 20
            };
            Grid.SetRow(seeCommentsGrid, 4);
            seeCommentsGrid.SetBinding(VisualElement.IsVisibleProperty, "CountComments");
            var seeCommentsTap = new TapGestureRecognizer();
            seeCommentsTap.Tapped += GoToComments;
            seeCommentsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            seeCommentsGrid.GestureRecognizers.Add(seeCommentsTap);

            var seeCommentsLabel = new InetLabel
            {
                Margin = new Thickness(0),
                TextColor = Color.White,
                Style = GetAppResource<Style>("TitleLabelStyleInetBold"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = Translate("generic_see_comments")
            };
            SetFont(seeCommentsLabel, "NeueHelveticaforZenritorCn", "16HelveticaSize");
            seeCommentsGrid.Children.Add(seeCommentsLabel);
            GridImage.Children.Add(seeCommentsGrid);

            // Footer: date, likes and comments
            var footerGrid = new Grid
            {
                Padding = new Thickness(26, 0, 26, 10),
                ColumnSpacing = 0
            };
            Grid.SetRow(footerGrid, 5);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Date = new InetLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = GetAppResource<Style>("LightDateStyleInet"),
                TextTransform = TextTransform.Uppercase,
                Padding = new Thickness(0, 10),
                TextColor = Color.White
            };
            Grid.SetColumn(Date, 0);
            Date.SetBinding(Label.TextProperty, "DateShort");
            SetFont(Date, "NeueHelveticaforZenritorMdCn", "14HelveticaSize");
            footerGrid.Children.Add(Date);

            var countersGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                ColumnSpacing = 20
            };
            Grid.SetColumn(countersGrid, 1);
            countersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            countersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var likesGrid = new Grid { Padding = new Thickness(0, 5) };
            Grid.SetColumn(likesGrid, 0);
            likesGrid.SetBinding(VisualElement.IsVisibleProperty, "AllowsLikes");
            likesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            likesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var likeTap = new TapGestureRecognizer();
            likeTap.Tapped += LikeArticle;
            likeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            likesGrid.GestureRecognizers.Add(likeTap);

            var likesLabel = new InetLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontFamily = GetAppResource<string>("NeueHelveticaforZenritorMdCn")
            };
            Grid.SetColumn(likesLabel, 1);
            likesLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
            likesLabel.SetBinding(Label.TextProperty, new Binding("CountLikes", converter: shortFormatConverter));
            likesGrid.Children.Add(likesLabel);

            var likeIcon = new CachedImage
            {
                WidthRequest = 20,
                HeightRequest = 20,
                Source = "ic_like_white.png"
            };
            Grid.SetColumn(likeIcon, 0);
            var likedTrigger = new DataTrigger(typeof(CachedImage))
            {
                Binding = new Binding("ILike"),
                Value = "true"
            };
            likedTrigger.Setters.Add(new Setter
            {
                Property = CachedImage.SourceProperty,
                Value = ImageSource.FromFile("ic_like_filled_white.png")
            });
            likeIcon.Triggers.Add(likedTrigger);
            likesGrid.Children.Add(likeIcon);
            countersGrid.Children.Add(likesGrid);

            var commentsGrid = new Grid { Padding = new Thickness(0, 5) };
            Grid.SetColumn(commentsGrid, 1);
            commentsGrid.SetBinding(VisualElement.IsVisibleProperty, "AllowsComments");
            commentsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            commentsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var commentsTap = new TapGestureRecognizer();
            commentsTap.Tapped += GoToComments;
            commentsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            commentsGrid.GestureRecognizers.Add(commentsTap);

            var commentsLabel = new InetLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontFamily = GetAppResource<string>("NeueHelveticaforZenritorMdCn")
            };
            Grid.SetColumn(commentsLabel, 1);
            commentsLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
            commentsLabel.SetBinding(Label.TextProperty, new Binding("CountComments", converter: shortFormatConverter));
            commentsGrid.Children.Add(commentsLabel);

            var commentsIcon = new CachedImage
            {
                WidthRequest = 22,
                HeightRequest = 22,
                Source = "ic_comments_white.png"
            };
            Grid.SetColumn(commentsIcon, 0);
            commentsGrid.Children.Add(commentsIcon);
            countersGrid.Children.Add(commentsGrid);

            footerGrid.Children.Add(countersGrid);
            GridImage.Children.Add(footerGrid);

            Children.Add(GridImage);
        }

        private static void SetFont(Label label, string fontFamilyKey, string fontSizeKey)
        {
            // Dynamic resources keep following later changes to these keys, unlike a font family
            // set once from GetAppResource.
            label.SetDynamicResource(Label.FontFamilyProperty, fontFamilyKey);
            label.SetDynamicResource(Label.FontSizeProperty, fontSizeKey);
        }

        private static T GetAppResource<T>(string key)
        {
            // Throws if the key is missing from the application resources or holds another type,
            // and reads the value once, so later resource changes never reach the caller.
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // Passes a null service provider, so this works only while TranslateExtension needs
            // none.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
