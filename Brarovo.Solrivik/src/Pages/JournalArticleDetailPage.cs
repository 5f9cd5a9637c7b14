/*
 * Builds the journal article page in code: the article's image, category, date, lead, sections,
 * podcasts, tags and like/comment counters sit above a pull-to-refresh comment list that loads
 * more as its last items appear. Header parts bind through Header's context, the view model's
 * JournalArticleItem. Tapping the comment counter runs GoToComments, which reveals the hidden
 * editor row; tapping send hands that editor to the view model.
 */
using System;
using System.Linq;
using Brarovo.Solrivik.Comun.Extensions;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;
using System.Collections.Generic;
using Xamarin.Essentials;
using Brarovo.Solrivik.Comun.Behaviors;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using DLToolkitFlowListView = DLToolkit.Forms.Controls.FlowListView;

namespace Brarovo.Solrivik.Pages
{
    public partial class JournalArticleDetailPage : JournalArticleDetailPageXaml 
    {
        /// <summary>
        /// Builds the page in code. The whole article is the comments list's header, so article and
        /// comments scroll as one list. The comment editor row starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            var upperCaseConverter = new UpperCaseConverter();
            var stringCaseConverter = new StringCaseConverter();
            var nullOrEmptyBooleanConverter = new NullOrEmptyBooleanConverter();
            var stringToVisibilityConverter = new StringToVisibilityConverter();
            var emptyCollectionToBooleanConverter = new EmptyCollectionToBooleanConverter();

            Resources = new ResourceDictionary
            {
                { "UpperCaseConverter", upperCaseConverter },
                { "StringCaseConverter", stringCaseConverter },
                { "NullOrEmptyBooleanConverter", nullOrEmptyBooleanConverter },
                { "StringToVisibilityConverter", stringToVisibilityConverter },
                { "EmptyCollectionToBooleanConverter", emptyCollectionToBooleanConverter }
            };

            thisJournalArticleDetailPage = this;
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            // Navigation bar
            NavigationBar = new InetNavigationBar { NavigationTheme = Theme.Light };
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetBinding(InetNavigationBar.NavigationPageProperty, "Navigation");
            NavigationBar.SetValue(InetNavigationBar.LeftIconActionProperty, InetNavigationBar.NavigationAction.Back);
            NavigationBar.SetValue(InetNavigationBar.HasLineProperty, false);
            NavigationBar.SetBinding(InetNavigationBar.LogoImageProperty, "LogoNavigationBar");
            NavigationBar.SetValue(InetNavigationBar.ShowLogoProperty, true);
            NavigationBar.SetValue(InetNavigationBar.HasLogoTapProperty, false);

            // Article header image
            ImageHeader = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                ErrorPlaceholder = "no_photo.png",
                LoadingPlaceholder = "transparent_pixel.png",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            ImageHeader.SetBinding(CachedImage.SourceProperty, "ImageDetailMediaItem.ImageUrl");

            var imageGrid = new Grid { RowSpacing = 0 };
            Grid.SetRow(imageGrid, 0);
            imageGrid.Children.Add(ImageHeader);

            // Category and date
            var categoryLabel = new InetLabelBold
            {
                TextTransform = TextTransform.Uppercase,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            categoryLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Category", converter: stringToVisibilityConverter));
            categoryLabel.SetBinding(Label.TextProperty, "Category");
            categoryLabel.SetDynamicResource(Label.FontFamilyProperty, "FontFamilyRealBoldName");
            categoryLabel.SetBinding(Label.TextColorProperty, "ForegroundColor");

            var dateLabel = new InetLabel
            {
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            dateLabel.SetBinding(Label.TextProperty, new Binding("Date", converter: stringCaseConverter, converterParameter: "c"));
            dateLabel.SetDynamicResource(Label.FontFamilyProperty, "FontFamilyName");
            dateLabel.SetBinding(Label.TextColorProperty, "ForegroundColor");

            var titleLayout = new StackLayout
            {
                Spacing = 1,
                Margin = new Thickness(0, 46, 0, 49)
            };
            Grid.SetRow(titleLayout, 0);
            titleLayout.Children.Add(categoryLabel);
            titleLayout.Children.Add(dateLabel);

            // Lead text
            HtmlContent = new HtmlLabelContent
            {
                FontSize = 24,
                Margin = new Thickness(0, 0, 0, 46),
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Transparent
            };
            Grid.SetRow(HtmlContent, 1);
            HtmlContent.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lead", converter: nullOrEmptyBooleanConverter, converterParameter: "true"));
            HtmlContent.SetBinding(HtmlLabelContent.ColorProperty, "ForegroundColor");
            HtmlContent.SetValue(HtmlLabelContent.LineSpacingProperty, 0.8f);
            HtmlContent.SetDynamicResource(Label.FontFamilyProperty, "FontFamilyName");
            HtmlContent.SetValue(HtmlLabelContent.HtmlOptionsAndroidProperty, HtmlOptionsForAndroidType.ModeCompact);
            HtmlContent.SetBinding(Label.TextProperty, "Lead");

            var articleInfoGrid = new Grid
            {
                Padding = new Thickness(20, 0),
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(articleInfoGrid, 1);
            articleInfoGrid.Children.Add(titleLayout);
            articleInfoGrid.Children.Add(HtmlContent);

            Header = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0, 0, 0, 20),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(310) },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(Header, 0);
            Header.SetBinding(BindableObject.BindingContextProperty, "JournalArticleItem");
            Header.Children.Add(imageGrid);
            Header.Children.Add(articleInfoGrid);

            // Sections and podcasts
            SectionsLayout = new StackLayout { Spacing = 50 };
            Grid.SetRow(SectionsLayout, 1);
            SectionsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Sections");
            BindableLayout.SetItemTemplate(SectionsLayout, new DataTemplate(CreateSectionView));

            var podcastsLayout = new StackLayout { Margin = new Thickness(0, 0, 0, 50) };
            Grid.SetRow(podcastsLayout, 2);
            podcastsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("PodcastsSections", converter: nullOrEmptyBooleanConverter, converterParameter: "true"));
            podcastsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "PodcastsSections");
            BindableLayout.SetItemTemplate(podcastsLayout, new DataTemplate(CreatePodcastSectionView));

            var articleGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(articleGrid, 0);
            articleGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BindingContext.BackgroundColor", source: Header));
            articleGrid.Children.Add(Header);
            articleGrid.Children.Add(SectionsLayout);
            articleGrid.Children.Add(podcastsLayout);

            // Similar topics
            var similarTopicsLabel = new InetLabel
            {
                Text = (string)new TranslateExtension { Text = "journal_similar_topics_title" }.ProvideValue(null),
                TextTransform = TextTransform.Uppercase,
                TextColor = Color.Black,
                FontSize = 14,
                Margin = new Thickness(0, 0, 0, 5),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(similarTopicsLabel, 0);
            similarTopicsLabel.SetDynamicResource(Label.FontFamilyProperty, "FontFamilyName");
            similarTopicsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.Tags", converter: emptyCollectionToBooleanConverter, converterParameter: "true", source: Header));

            var tagsLayout = new FlexLayout
            {
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.Start,
                Direction = FlexDirection.Row
            };
            Grid.SetRow(tagsLayout, 1);
            tagsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.Tags", converter: emptyCollectionToBooleanConverter, converterParameter: "true", source: Header));
            tagsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("BindingContext.Tags", source: Header));
            BindableLayout.SetItemTemplate(tagsLayout, new DataTemplate(CreateTagView));

            var topicsGrid = new Grid
            {
                Padding = new Thickness(20, 20, 20, 50),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(topicsGrid, 1);
            topicsGrid.Children.Add(similarTopicsLabel);
            topicsGrid.Children.Add(tagsLayout);

            // Likes
            var likeImage = new CachedImage
            {
                WidthRequest = 16,
                Source = "ic_like.png"
            };
            Grid.SetColumn(likeImage, 0);
            likeImage.Triggers.Add(new DataTrigger(typeof(CachedImage))
            {
                Binding = new Binding("ILike"),
                Value = "true",
                Setters = { new Setter { Property = CachedImage.SourceProperty, Value = ImageSource.FromFile("ic_like_red.png") } }
            });

            var likesLabel = new InetLabel { VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(likesLabel, 1);
            likesLabel.SetBinding(Label.TextProperty, "CountLikes");

            var likeTapGesture = new TapGestureRecognizer();
            likeTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.LikeArticleCommand", source: this));

            var likesGrid = new Grid
            {
                Margin = new Thickness(0, 0, 12, 0),
                IsVisible = false,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetColumn(likesGrid, 0);
            likesGrid.GestureRecognizers.Add(likeTapGesture);
            likesGrid.Triggers.Add(new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("AllowsLikes"),
                Value = "true",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });
            likesGrid.Triggers.Add(new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("AllowsLikes"),
                Value = "false",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });
            likesGrid.Children.Add(likeImage);
            likesGrid.Children.Add(likesLabel);

            // Comments counter
            var commentsImage = new CachedImage
            {
                WidthRequest = 16,
                Source = "ic_comments.png"
            };
            Grid.SetColumn(commentsImage, 0);

            var commentsLabel = new InetLabel { VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(commentsLabel, 1);
            commentsLabel.SetBinding(Label.TextProperty, "CountComments");

            var commentsTapGesture = new TapGestureRecognizer();
            commentsTapGesture.Tapped += GoToComments;

            var commentsGrid = new Grid
            {
                IsVisible = false,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetColumn(commentsGrid, 1);
            commentsGrid.GestureRecognizers.Add(commentsTapGesture);
            commentsGrid.Triggers.Add(new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("AllowsComments"),
                Value = "true",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });
            commentsGrid.Triggers.Add(new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("AllowsComments"),
                Value = "false",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });
            commentsGrid.Children.Add(commentsImage);
            commentsGrid.Children.Add(commentsLabel);

            var socialGrid = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(20, 10),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetRow(socialGrid, 2);
            socialGrid.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: Header));
            socialGrid.Children.Add(likesGrid);
            socialGrid.Children.Add(commentsGrid);

            var headerGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(50) }
                }
            };
            headerGrid.Children.Add(articleGrid);
            headerGrid.Children.Add(topicsGrid);
            headerGrid.Children.Add(socialGrid);

            // Comments list
            ArticleFlowListView = new ArticleDetailFlowListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                IsPullToRefreshEnabled = true,
                Header = headerGrid
            };
            Grid.SetRow(ArticleFlowListView, 1);
            ArticleFlowListView.SetValue(DLToolkitFlowListView.FlowColumnCountProperty, 1);
            ArticleFlowListView.SetBinding(DLToolkitFlowListView.FlowItemsSourceProperty, "Comments");
            ArticleFlowListView.SetBinding(FlowListView.FlowLastItemAppearingCommandProperty, "LoadMoreCommentsCommand");
            ArticleFlowListView.SetValue(FlowListView.FlowLastItemAppearingOffsetProperty, 3);
            ArticleFlowListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            ArticleFlowListView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            ArticleFlowListView.SetValue(DLToolkitFlowListView.FlowColumnTemplateProperty, new JournalCommentsTemplateSelector());

            // Comment editor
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

            ExpandableEditor = new ExpandableEditor { VerticalOptions = LayoutOptions.Fill };
            ExpandableEditor.SetBinding(Editor.TextProperty, "CommentText", BindingMode.TwoWay);
            ExpandableEditor.Style = (Style)Application.Current.Resources["ISExpandableEditorStyle"];
            ExpandableEditor.Behaviors.Add(new EditorLengthValidator { MaxLength = 200 });

            var editorBorder = new Border
            {
                InputTransparent = true,
                BackgroundColor = Color.Transparent
            };
            editorBorder.SetValue(Border.BorderColorProperty, Color.Black);
            editorBorder.SetValue(Border.BorderWidthProperty, 1f);

            var editorGrid = new Grid();
            Grid.SetColumn(editorGrid, 1);
            editorGrid.Children.Add(ExpandableEditor);
            editorGrid.Children.Add(editorBorder);

            var sendImage = new CachedImage
            {
                WidthRequest = 24,
                HeightRequest = 24,
                Margin = new Thickness(0, 5),
                VerticalOptions = LayoutOptions.End,
                Source = "ic_send_circle.png"
            };

            var sendTapGesture = new TapGestureRecognizer();
            sendTapGesture.Tapped += SendCommentOrAnswer;

            var sendGrid = new Grid();
            Grid.SetColumn(sendGrid, 2);
            sendGrid.GestureRecognizers.Add(sendTapGesture);
            sendGrid.Children.Add(sendImage);

            TextCommentGrid = new Grid
            {
                IsVisible = false,
                Padding = new Thickness(15),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(32) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(32) }
                }
            };
            Grid.SetRow(TextCommentGrid, 2);
            TextCommentGrid.Children.Add(userImage);
            TextCommentGrid.Children.Add(editorGrid);
            TextCommentGrid.Children.Add(sendGrid);

            // Page layout
            var contentGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            contentGrid.Children.Add(NavigationBar);
            contentGrid.Children.Add(ArticleFlowListView);
            contentGrid.Children.Add(TextCommentGrid);

            MainGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            MainGrid.Children.Add(contentGrid);

            Content = MainGrid;
        }

        /// <summary>
        /// The editor control itself is passed, not just the two-way bound CommentText.
        /// </summary>
        void SendCommentOrAnswer(System.Object sender, System.EventArgs e)
        {
            // Any other binding context makes a tap on send do nothing.
            var journalViewModel = BindingContext as JournalArticleDetailViewModel;

            if (journalViewModel != null)
                journalViewModel.SendCommentOrAnswerCommand(ExpandableEditor);
        }

        public void GoToComments(Object sender, EventArgs e)
        {
            // Scrolls to the first comment and shows the comment box, as ArticleDetailPage does.
            var firstComment = ArticleFlowListView.FlowItemsSource?.Cast<object>().FirstOrDefault();
            // An empty or unset comment list skips scrolling, but the editor still becomes
            // visible.
            if (firstComment != null)
            {
                // The false argument turns off the scroll animation.
                ArticleFlowListView.FlowScrollTo(firstComment, ScrollToPosition.MakeVisible, false);
            }
            TextCommentGrid.IsVisible = true;
        }
    }

    /// <summary>
    /// Gives the partial page a non-generic base over the view model type.
    /// </summary>
    public class JournalArticleDetailPageXaml : ModelBoundContentPage<JournalArticleDetailViewModel> { }
}
