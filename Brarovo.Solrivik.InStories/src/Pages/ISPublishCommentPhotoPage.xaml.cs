/*
 * Builds the page's view tree in code: a navigation bar above a square media area (image, carousel
 * or video), overlaying mention and tag lists, and a comment editor, all bound to the binding
 * context.
 */
using System;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.Behaviors;
using Brarovo.Solrivik.InStories.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselAbstractions = CarouselView.FormsPlugin.Abstractions;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlFilePath("Pages/Publish/ISPublishCommentPhotoPage.xaml")]
    public partial class ISPublishCommentPhotoPage : ISPublishCommentPhotoPageXaml
    {
        /// <summary>
        /// The cursor bindings are OneWayToSource, so the editor pushes its cursor positions into
        /// CommentItem and never reads them back.
        /// </summary>
        private void InitializeComponent()
        {
            var inverseBooleanConverter = new InverseBooleanConverter();
            Resources = new ResourceDictionary
            {
                { "InverseBooleanConverter", inverseBooleanConverter },
                { "StringCaseConverter", new StringCaseConverter() }
            };

            thisISPublishCommentPhotoPageXaml = this;
            SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            NavigationPage.SetHasNavigationBar(this, false);
            Behaviors.Add(new ISSwipeBackBehavior());

            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Navigation bar
            NavigationBar = new InStoriesNavigationBar();
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetBinding(InStoriesNavigationBar.NavigationPageProperty, "Navigation");
            NavigationBar.SetValue(InStoriesNavigationBar.HasLeftIconProperty, true);
            NavigationBar.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 0, 0, 6));
            rootGrid.Children.Add(NavigationBar);

            // Main content
            MainGrid = new Grid { RowSpacing = 0 };
            Grid.SetRow(MainGrid, 1);
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.Children.Add(MainGrid);

            RelativeLayout = new RelativeLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRowSpan(RelativeLayout, 2);
            CompressedLayout.SetIsHeadless(RelativeLayout, true);
            MainGrid.Children.Add(RelativeLayout);

            // Single image
            var singleImageGrid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentLight"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            singleImageGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasVideo", converter: inverseBooleanConverter));
            RelativeLayout.SetWidthConstraint(singleImageGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(singleImageGrid, Constraint.RelativeToParent(parent => parent.Width));

            var singleImage = new CachedImage
            {
                ErrorPlaceholder = "img_default_feed.png",
                LoadingPlaceholder = "img_default_feed.png",
                Aspect = Aspect.AspectFit
            };
            singleImage.SetBinding(CachedImage.DownsampleWidthProperty, new Binding("Width", source: MainGrid));
            singleImage.SetBinding(CachedImage.SourceProperty, "ImageSourcePublish");
            singleImageGrid.Children.Add(singleImage);
            ((Layout<View>)RelativeLayout).Children.Add(singleImageGrid);

            // Several images
            var multiImageGrid = new Grid();
            multiImageGrid.SetBinding(VisualElement.IsVisibleProperty, "IsMultiImage");
            RelativeLayout.SetWidthConstraint(multiImageGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(multiImageGrid, Constraint.RelativeToParent(parent => parent.Width));

            CarouselViewControl = new CarouselViewControl
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            CarouselViewControl.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            Grid.SetRow(CarouselViewControl, 0);
            CarouselViewControl.SetValue(CarouselAbstractions.CarouselViewControl.IndicatorsShapeProperty, CarouselAbstractions.IndicatorsShape.Square);
            CarouselViewControl.SetValue(CarouselAbstractions.CarouselViewControl.InterPageSpacingProperty, 10);
            CarouselViewControl.SetValue(CarouselAbstractions.CarouselViewControl.ShowIndicatorsProperty, true);
            CarouselViewControl.SetValue(CarouselAbstractions.CarouselViewControl.OrientationProperty, CarouselAbstractions.CarouselViewOrientation.Horizontal);
            CarouselViewControl.SetBinding(CarouselAbstractions.CarouselViewControl.ItemsSourceProperty, "ImagesSourcePublish");
            CarouselViewControl.SetValue(CarouselAbstractions.CarouselViewControl.ItemTemplateProperty, new DataTemplate(LoadCarouselImageTemplate));
            multiImageGrid.Children.Add(CarouselViewControl);
            ((Layout<View>)RelativeLayout).Children.Add(multiImageGrid);

            // Video
            var videoGrid = new Grid
            {
                BackgroundColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            videoGrid.SetBinding(VisualElement.IsVisibleProperty, "HasVideo");
            RelativeLayout.SetWidthConstraint(videoGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(videoGrid, Constraint.RelativeToParent(parent => parent.Width));

            VideoPlayer = new VideoPlayer
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            VideoPlayer.SetBinding(VideoPlayer.UrlProperty, "VideoUrl");
            VideoPlayer.SetValue(VideoPlayer.LoopingProperty, true);
            VideoPlayer.SetBinding(VideoPlayer.HorizontallyFlippedProperty, "HorizontallyFlipped");
            VideoPlayer.SetBinding(VideoPlayer.LastOrientationProperty, "LastOrientation");
            videoGrid.Children.Add(VideoPlayer);

            var playButtonGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var playTapGesture = new TapGestureRecognizer();
            playTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("StartStopVideoCommand", source: VideoPlayer));
            playButtonGrid.GestureRecognizers.Add(playTapGesture);

            var playImage = new CachedImage
            {
                DownsampleToViewSize = true,
                HeightRequest = 80,
                WidthRequest = 80,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Source = "ic_play_button.png"
            };
            playImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPlaying", converter: inverseBooleanConverter, source: VideoPlayer));
            playButtonGrid.Children.Add(playImage);
            videoGrid.Children.Add(playButtonGrid);
            ((Layout<View>)RelativeLayout).Children.Add(videoGrid);

            // Mentioned friends
            var mentionsGrid = new Grid();
            Grid.SetRow(mentionsGrid, 0);
            Grid.SetRowSpan(mentionsGrid, 2);
            mentionsGrid.SetBinding(VisualElement.IsVisibleProperty, "CommentItem.MentionIsExpanded");
            mentionsGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");

            var mentionsList = new FlowListView
            {
                FlowColumnCount = 1,
                HasUnevenRows = false,
                RowHeight = 60,
                SeparatorVisibility = SeparatorVisibility.None,
                FlowColumnTemplate = new DataTemplate(LoadMentionTemplate)
            };
            mentionsList.SetBinding(FlowListView.FlowItemsSourceProperty, "CommentItem.Friends");
            mentionsList.SetBinding(FlowListView.FlowItemTappedCommandProperty, "MentionedTappedCommand");
            mentionsGrid.Children.Add(mentionsList);
            MainGrid.Children.Add(mentionsGrid);

            // Tags
            var tagsGrid = new Grid();
            Grid.SetRow(tagsGrid, 0);
            Grid.SetRowSpan(tagsGrid, 2);
            tagsGrid.SetBinding(VisualElement.IsVisibleProperty, "CommentItem.TagIsExpanded");
            tagsGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");

            var tagsList = new FlowListView
            {
                FlowColumnCount = 1,
                HasUnevenRows = false,
                RowHeight = 60,
                SeparatorVisibility = SeparatorVisibility.None,
                FlowColumnTemplate = new DataTemplate(LoadDataTemplate)
            };
            tagsList.SetBinding(FlowListView.FlowItemsSourceProperty, "CommentItem.Tags");
            tagsList.SetBinding(FlowListView.FlowItemTappedCommandProperty, "MentionedTappedCommand");
            tagsGrid.Children.Add(tagsList);
            MainGrid.Children.Add(tagsGrid);

            // Comment editor
            TextCommentGrid = new Grid
            {
                Padding = new Thickness(16),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(TextCommentGrid, 2);
            TextCommentGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");

            GridLength editorRowHeight;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    editorRowHeight = GridLength.Star;
                    break;
                case Device.Android:
                    editorRowHeight = GridLength.Auto;
                    break;
                default:
                    editorRowHeight = default(GridLength);
                    break;
            }
            TextCommentGrid.RowDefinitions.Add(new RowDefinition { Height = editorRowHeight });

            EditorComment = new InStoriesPlaceholderEditor
            {
                Style = (Style)Application.Current.Resources["ISEditorStyle"],
                Placeholder = (string)new TranslateExtension { Text = "is_publish_options_comment_photo_text_hint" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            EditorComment.SetBinding(Editor.TextProperty, "CommentItem.Comment", BindingMode.TwoWay);
            EditorComment.SetDynamicResource(Editor.PlaceholderColorProperty, "GrayColor");
            EditorComment.SetBinding(InStoriesPlaceholderEditor.CursorChangedCommandProperty, "CursorChangedCommand");
            EditorComment.SetBinding(InStoriesPlaceholderEditor.CursorPositionProperty, "CommentItem.CursorPosition", BindingMode.OneWayToSource);
            EditorComment.SetBinding(InStoriesPlaceholderEditor.SetCursorPositionProperty, "CommentItem.SetCursorPosition", BindingMode.OneWayToSource);
            TextCommentGrid.Children.Add(EditorComment);

            TextCommentGrid.Children.Add(new BoxView
            {
                InputTransparent = true,
                HeightRequest = 1,
                BackgroundColor = Color.Transparent
            });
            MainGrid.Children.Add(TextCommentGrid);

            Content = rootGrid;
        }
    }
}
