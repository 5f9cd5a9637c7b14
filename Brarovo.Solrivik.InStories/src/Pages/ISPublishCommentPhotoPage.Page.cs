/*
 * Builds the code-defined parts of the page where a caption is written for a new photo or video.
 * OnAppearing sets the navigation bar title according to whether the view model holds a video and
 * wires its Publish button to the view model's PublishCommand, and OnDisappearing stops any video
 * that is playing. The carousel and mention templates are built in code. Their elements bind
 * either to the row item or, through the page's own reference, to the page's view model.
 * RefreshTextCommentViewLocation sizes the grid so that the caption editor starts under the square
 * media.
 */
using System;
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.ContentViews;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Named elements of the caption page built by InitializeComponent, its navigation bar (Back
    /// and Publish) and its row templates: carousel photo and mention suggestion.
    /// </summary>
    public partial class ISPublishCommentPhotoPage : ISPublishCommentPhotoPageXaml
    {
        /// <summary>
        /// This reference to the page is the binding source that carousel items use to reach the
        /// page's view model.
        /// </summary>
        private ISPublishCommentPhotoPage thisISPublishCommentPhotoPageXaml;
        private InStoriesNavigationBar NavigationBar;
        private Grid MainGrid;
        private RelativeLayout RelativeLayout;
        private Comun.Controls.CarouselViewControl CarouselViewControl;
        private VideoPlayer VideoPlayer;
        private Grid TextCommentGrid;
        private InStoriesPlaceholderEditor EditorComment;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The title follows HasVideo as it stands each time the page appears. The bar shows a
            // Publish button in place of the right icon, and hides its line.
            new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back, InStoriesNavigationBar.NavigationAction.PublishPhoto)
            {
                Title = BindingContext.HasVideo ? TextResources.is_publish_options_comment_video_title : TextResources.is_publish_options_comment_photo_title,
                RightCommand = BindingContext.PublishCommand,
                RightIconIsVisible = false,
                RightButtonPublishIsVisible = true,
                LineIsVisible = false
            }.Configure(NavigationBar);
        }

        protected override void OnDisappearing()
        {
            // Playback is stopped before the base handling runs, and only when the view model
            // holds a video.
            if (BindingContext?.HasVideo == true)
            {
                VideoPlayer.StopVideo();
            }
            base.OnDisappearing();
        }

        /// <summary>
        /// The editor sits right under the square media, whatever the size the media took.
        /// </summary>
        private void RefreshTextCommentViewLocation()
        {
            // The media is square, so its height equals the layout's width. A width of 0 before
            // layout leaves the rows as they are.
            double mediaHeight = RelativeLayout.Width;
            if (mediaHeight > 0)
            {
                // Row 1 takes the part of the media height that row 0 does not cover, with a floor
                // of 0. For example, a width of 375 and a first row of 60 give 315.
                MainGrid.RowDefinitions[1].Height = new GridLength(Math.Max(0, mediaHeight - MainGrid.RowDefinitions[0].Height.Value));
            }
        }

        private object LoadCarouselImageTemplate()
        {
            var image = new CachedImage { VerticalOptions = LayoutOptions.Center };
            // The path "." binds the carousel item itself as the image source.
            image.SetBinding(CachedImage.SourceProperty, ".");
            // The width comes from ImageWidth on the page's view model, not from the item.
            image.SetBinding(WidthRequestProperty, new Binding("BindingContext.ImageWidth", source: thisISPublishCommentPhotoPageXaml));
            image.SizeChanged += Handle_SizeChanged;

            var container = new ContentView { Content = image };
            container.SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            return container;
        }

        /// <summary>
        /// Mention suggestion: photo, full name and (@username) of a friend.
        /// </summary>
        private object LoadMentionTemplate()
        {
            var grid = new Grid { RowSpacing = 0 };
            // The first column is 60 wide for the photo. The two auto rows hold the name and the
            // username, and the 1-unit third row holds the separator.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var photo = new CachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 30,
                RetryCount = 0,
                DownsampleWidth = 60,
                DownsampleUseDipUnits = true,
                ErrorPlaceholder = "ic_profile_small.png",
                LoadingPlaceholder = "ic_profile_small.png",
                Margin = new Thickness(10)
            };
            // The photo is cropped into a circle and downsampled to 60 device-independent units.
            // The profile icon is shown while it loads or if it fails, and a failed load is not
            // retried.
            photo.Transformations.Add(new CircleTransformation());
            photo.SetBinding(CachedImage.SourceProperty, "Photo");
            // The photo spans both text rows, so it sits beside the name and the username.
            Grid.SetRowSpan(photo, 2);
            grid.Children.Add(photo, 0, 0);

            var fullName = new InStoriesLabelBold { VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0, 5, 0, 0) };
            // The full name passes through the page's StringCaseConverter resource with the
            // parameter "c".
            fullName.SetBinding(Label.TextProperty, new Binding("FullName", converter: Resources["StringCaseConverter"] as IValueConverter, converterParameter: "c"));
            fullName.SetDynamicResource(Label.FontSizeProperty, "14MonumentGroteskSize");
            grid.Children.Add(fullName, 1, 0);

            var userName = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 0, 0, 5), Spacing = 0 };
            // The username is shown between fixed "(@" and ")" labels, with no spacing, so the
            // three labels read as one text.
            userName.Children.Add(new InStoriesLabel { Text = "(@", VerticalTextAlignment = TextAlignment.Center });
            var userNameLabel = new InStoriesLabel { VerticalTextAlignment = TextAlignment.Center };
            userNameLabel.SetBinding(Label.TextProperty, "UserName");
            userName.Children.Add(userNameLabel);
            userName.Children.Add(new InStoriesLabel { Text = ")", VerticalTextAlignment = TextAlignment.Center });
            grid.Children.Add(userName, 1, 1);

            var separator = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            separator.SetDynamicResource(BackgroundColorProperty, "SecondaryColor");
            Grid.SetColumnSpan(separator, 2);
            grid.Children.Add(separator, 0, 2);

            // The finished row is wrapped in an ISPublishTextOverlay.
            return new ISPublishTextOverlay { Content = grid };
        }
    }
}
