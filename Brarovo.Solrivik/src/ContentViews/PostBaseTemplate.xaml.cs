/*
 * Lays out a post card in code as nested grids: an author header with an options tap area, like
 * and comment counters beside the upper-cased date, the description, an optional first comment and
 * a see-comments footer. The whole card shows only when IsChannelPost is true, and the counters
 * and first comment hide by Context flags.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class PostBaseTemplate : BaseTemplate
    {
        /// <summary>
        /// Builds the post view in code; commands bind through ParentBindingContext with this
        /// view's BindingContext as parameter.
        /// </summary>
        public PostBaseTemplate()
        {
            // Resources is filled before any control is built because the date binding reads
            // UpperCaseConverter from it.
            InitializeComponent();
        }

        /// <summary>
        /// Row 1 stays empty.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("UpperCaseConverter", new UpperCaseConverter());
            Resources.Add("StringCaseConverter", new StringCaseConverter());

            thisPostBaseTemplate = this;

            MainGrid = new Grid { RowSpacing = 0 };
            CompressedLayout.SetIsHeadless(MainGrid, (bool)Application.Current.Resources["CompressedLayoutDisabledOniOS"]);
            MainGrid.SetBinding(VisualElement.IsVisibleProperty, "IsChannelPost");
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Header: author and options
            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });

            var authorView = new ZDTAuthorView
            {
                Margin = new Thickness(15, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(authorView, 0);
            authorView.SetBinding(ZDTAuthorView.AuthorProperty, "Context.Author");
            var authorTap = new TapGestureRecognizer();
            authorTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext.OnHeaderTappedTappedCommand", source: this));
            authorTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: this));
            authorView.GestureRecognizers.Add(authorTap);
            headerGrid.Children.Add(authorView);

            GridOptionsLabel = new InetLabel();
            Grid.SetColumn(GridOptionsLabel, 1);
            GridOptionsLabel.SetDynamicResource(Label.FontFamilyProperty, "FontFamilyBoldName");
            GridOptionsLabel.FontSize = 14;
            GridOptionsLabel.HorizontalOptions = LayoutOptions.End;
            GridOptionsLabel.HorizontalTextAlignment = TextAlignment.End;
            GridOptionsLabel.Text = "…";
            GridOptionsLabel.VerticalTextAlignment = TextAlignment.Center;
            GridOptionsLabel.VerticalOptions = LayoutOptions.Center;
            headerGrid.Children.Add(GridOptionsLabel);

            GridOptions = new Grid
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(GridOptions, 1);
            var optionsTap = new TapGestureRecognizer();
            optionsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext.OptionsPostCommand", source: this));
            optionsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: this));
            GridOptions.GestureRecognizers.Add(optionsTap);
            headerGrid.Children.Add(GridOptions);

            MainGrid.Children.Add(headerGrid);

            // Content: actions, description and first comment
            var contentGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0, 0),
                BackgroundColor = Color.White,
                RowSpacing = 0
            };
            Grid.SetRow(contentGrid, 2);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var actionsGrid = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(0, 3, 20, 0)
            };
            Grid.SetRow(actionsGrid, 0);
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(36, GridUnitType.Star) });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(64, GridUnitType.Star) });

            var countersGrid = new Grid
            {
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10, 0, 10)
            };
            Grid.SetColumn(countersGrid, 0);
            countersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            countersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var likesGrid = new Grid
            {
                Margin = new Thickness(0, 0, 6, 0),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(likesGrid, 1);
            likesGrid.SetBinding(VisualElement.IsVisibleProperty, "Context.AllowLikes");
            likesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            likesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var likeTap = new TapGestureRecognizer();
            likeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext.LikePostCommand", source: this));
            likeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: this));
            likesGrid.GestureRecognizers.Add(likeTap);

            var likeImage = new CachedImage
            {
                WidthRequest = 20,
                Margin = new Thickness(0, 0, 0, 10),
                Source = ImageSource.FromFile("ic_likeZDT.png")
            };
            Grid.SetColumn(likeImage, 1);
            var likedTrigger = new DataTrigger(typeof(CachedImage))
            {
                Binding = new Binding("Context.ILike"),
                Value = "true"
            };
            likedTrigger.Setters.Add(new Setter { Property = CachedImage.SourceProperty, Value = ImageSource.FromFile("ic_like_red2.png") });
            likeImage.Triggers.Add(likedTrigger);
            likesGrid.Children.Add(likeImage);

            var likesLabel = new InetLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(likesLabel, 0);
            likesLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
            likesLabel.FontFamily = (string)Application.Current.Resources["NeueHelveticaforZenritorCn"];
            likesLabel.Style = (Style)Application.Current.Resources["DarkDateStyleInet"];
            likesLabel.Margin = new Thickness(0, 0, 3, 0);
            likesLabel.SetBinding(Label.TextProperty, "Context.CountLikes");
            likesGrid.Children.Add(likesLabel);

            countersGrid.Children.Add(likesGrid);

            var commentsGrid = new Grid { HorizontalOptions = LayoutOptions.Center };
            Grid.SetColumn(commentsGrid, 0);
            commentsGrid.SetBinding(VisualElement.IsVisibleProperty, "Context.AllowsComments");
            commentsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            commentsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var commentsTap = new TapGestureRecognizer();
            commentsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext.OnPostTappedCommand", source: this));
            commentsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: this));
            commentsGrid.GestureRecognizers.Add(commentsTap);

            var commentsImage = new CachedImage
            {
                WidthRequest = 20,
                Margin = new Thickness(0, 0, 0, 10),
                Source = ImageSource.FromFile("ic_commentsZDT.png")
            };
            Grid.SetColumn(commentsImage, 1);
            commentsGrid.Children.Add(commentsImage);

            var commentsLabel = new InetLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 3, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(commentsLabel, 0);
            commentsLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
            commentsLabel.FontFamily = (string)Application.Current.Resources["NeueHelveticaforZenritorCn"];
            commentsLabel.Style = (Style)Application.Current.Resources["DarkDateStyleInet"];
            commentsLabel.SetBinding(Label.TextProperty, "Context.CountComments");
            commentsGrid.Children.Add(commentsLabel);

            countersGrid.Children.Add(commentsGrid);
            actionsGrid.Children.Add(countersGrid);

            var dateLabel = new InetLabel
            {
                Margin = new Thickness(0),
                TextColor = Color.Black
            };
            Grid.SetColumn(dateLabel, 1);
            dateLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorCn");
            dateLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
            dateLabel.VerticalOptions = LayoutOptions.Center;
            dateLabel.VerticalTextAlignment = TextAlignment.Center;
            dateLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            dateLabel.HorizontalTextAlignment = TextAlignment.End;
            dateLabel.SetBinding(Label.TextProperty, new Binding("Context.DateSince", converter: (IValueConverter)Resources["UpperCaseConverter"]));
            actionsGrid.Children.Add(dateLabel);

            contentGrid.Children.Add(actionsGrid);

            WordClickableLabel = new WordClickableLabel
            {
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = 17
            };
            Grid.SetRow(WordClickableLabel, 1);
            WordClickableLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorCn");
            WordClickableLabel.SetDynamicResource(WordClickableLabel.LinkFontFamilyProperty, "NeueHelveticaforZenritorBoldCn");
            WordClickableLabel.Margin = new Thickness(15, 10, 15, 0);
            WordClickableLabel.SetBinding(Label.TextProperty, "Context.Description");
            WordClickableLabel.SetBinding(WordClickableLabel.ClickableWordsProperty, "Context.ClickableWords");
            WordClickableLabel.SetValue(WordClickableLabel.LinkTextColorProperty, Color.Black);
            WordClickableLabel.SetBinding(WordClickableLabel.LinkClickedCommandProperty, new Binding("ParentBindingContext.LinkClickCommand", source: this));
            contentGrid.Children.Add(WordClickableLabel);

            GridFirstComment = new Grid { Margin = new Thickness(15, 0, 0, 0) };
            Grid.SetRow(GridFirstComment, 2);
            GridFirstComment.SetBinding(VisualElement.IsVisibleProperty, "Context.HasFirstComment");
            GridFirstComment.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var firstCommentLabel = new WordClickableLabel();
            Grid.SetRow(firstCommentLabel, 0);
            firstCommentLabel.SetBinding(Label.TextProperty, "Context.FirstCommentMessage");
            firstCommentLabel.SetBinding(WordClickableLabel.RemarkableWordsProperty, "Context.FirstCommentRemarkableWords");
            firstCommentLabel.SetDynamicResource(WordClickableLabel.RemarkableFontFamilyProperty, "HelveticaNeueFontFamilyBD");
            firstCommentLabel.SetBinding(WordClickableLabel.ClickableWordsProperty, "Context.FirstCommentClickableWords");
            firstCommentLabel.LinkTextColor = (Color)Application.Current.Resources["ColorMentionLink"];
            firstCommentLabel.SetBinding(WordClickableLabel.LinkClickedCommandProperty, new Binding("ParentBindingContext.LinkClickCommand", source: this));
            GridFirstComment.Children.Add(firstCommentLabel);

            contentGrid.Children.Add(GridFirstComment);
            MainGrid.Children.Add(contentGrid);

            // Footer: see all comments
            var seeCommentsGrid = new Grid
            {
                Margin = new Thickness(15, 10, 15, 30),
                HeightRequest = 20
            };
            Grid.SetRow(seeCommentsGrid, 3);
            var seeCommentsTap = new TapGestureRecognizer();
            seeCommentsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext.OnPostTappedCommand", source: this));
            seeCommentsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: this));
            seeCommentsGrid.GestureRecognizers.Add(seeCommentsTap);

            var seeCommentsLabel = new InetLabel
            {
                Margin = new Thickness(0),
                TextColor = Color.DarkGray
            };
            seeCommentsLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorCn");
            seeCommentsLabel.SetDynamicResource(Label.FontSizeProperty, "16HelveticaSize");
            seeCommentsLabel.VerticalOptions = LayoutOptions.Center;
            seeCommentsLabel.VerticalTextAlignment = TextAlignment.Center;
            seeCommentsLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            seeCommentsLabel.HorizontalTextAlignment = TextAlignment.Start;
            seeCommentsLabel.Text = (string)new TranslateExtension { Text = "generic_see_comments" }.ProvideValue(null);
            seeCommentsGrid.Children.Add(seeCommentsLabel);

            MainGrid.Children.Add(seeCommentsGrid);

            Children.Add(MainGrid);
        }
    }
}
