/*
 * Builds a feed row in code as a six-row grid: a header with avatar, user name and options, a
 * media area whose content each subclass supplies through FeedMediaView, the like and comment
 * counters, the caption, the first comment and the date. Each tap is bound to a command on
 * ParentBindingContext, with the row's own item as its parameter, so a row binds to two contexts
 * at once. Subclasses connect their media gestures to OnFeedSingleTap and OnFeedDoubleTap.
 * OnFeedSingleTap selects the item and runs FeedCommand. OnFeedDoubleTap selects it, runs
 * ImageLikeFeedCommand and fades a heart over the media.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.ViewModels;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// Row of the feed: author, media (given by each template through FeedMediaView), likes and
    /// comments, caption with its mentions and hashtags, first comment and date. Its commands are
    /// the feed view model's (ParentBindingContext), called with the row's FeedItem.
    /// </summary>
    public partial class FeedBaseTemplate : BaseTemplate
    {
        /// <summary>
        /// Holder of the media area; FeedMediaViewChanged swaps its content, so the rest of the
        /// grid is never rebuilt when the media view changes.
        /// </summary>
        private readonly ContentView mediaContent;
        /// <summary>
        /// Default heart overlay, which OnFeedDoubleTap uses when it is given no grid of its own.
        /// </summary>
        private readonly Grid likeHeartGrid;

        public View FeedMediaView
        {
            get => (View)GetValue(FeedMediaViewProperty);
            set => SetValue(FeedMediaViewProperty, value);
        }

        public FeedBaseTemplate()
        {
            // Row 0 is fixed at 60 for the header, and rows 1 to 5 size to their content: media,
            // actions, caption, first comment and date. The bottom padding of 16 separates one row
            // from the next in the list.
            var mainGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0, 0, 0, 16) };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header: author (or followed hashtag) and options.
            var headerGrid = new Grid { Padding = new Thickness(24, 0), ColumnSpacing = 12 };
            // Columns are 36 for the avatar, matching its 36x36 size, then the remaining width for
            // the name, then 30 for the options mark.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(36) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

            var authorImage = new CachedImage
            {
                HeightRequest = 36,
                WidthRequest = 36,
                VerticalOptions = LayoutOptions.Center,
                RetryCount = 0,
                LoadingPlaceholder = "ic_profile_small.png",
                ErrorPlaceholder = "ic_profile_small.png"
            };
            authorImage.Transformations.Add(new CircleTransformation());
            authorImage.SetBinding(CachedImage.SourceProperty, "PhotoAuthor");
            // The avatar and the name run different commands (AvatarClickCommand and UserCommand),
            // and both receive the whole FeedItem.
            authorImage.GestureRecognizers.Add(CreateParentCommandTap("AvatarClickCommand"));
            headerGrid.Children.Add(authorImage, 0, 0);

            var authorLabel = new InStoriesLabelBold { VerticalOptions = LayoutOptions.Center, AutomationId = "FeedAuthor" };
            authorLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            authorLabel.SetBinding(Label.TextProperty, "Author.UserName");
            authorLabel.GestureRecognizers.Add(CreateParentCommandTap("UserCommand"));
            headerGrid.Children.Add(authorLabel, 1, 0);

            var optionsLabel = new InStoriesLabelBold
            {
                Text = "…",
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "FeedOptions"
            };
            optionsLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            optionsLabel.GestureRecognizers.Add(CreateParentCommandTap("OptionsCommand"));
            headerGrid.Children.Add(optionsLabel, 2, 0);
            mainGrid.Children.Add(headerGrid, 0, 0);

            // Media, with the heart shown on a double tap.
            var mediaGrid = new Grid();
            // Each row gets its own name scope, so the heart names registered below in every row
            // never meet in one scope.
            NameScope.SetNameScope(mediaGrid, new NameScope());
            mediaContent = new ContentView();
            mediaGrid.Children.Add(mediaContent);
            // Hidden until a double tap. InputTransparent lets taps fall through to the media
            // below, so the heart never swallows the gestures that show it.
            likeHeartGrid = new Grid { IsVisible = false, InputTransparent = true };
            likeHeartGrid.Children.Add(new Image
            {
                Source = "ic_like_red2.png",
                HeightRequest = 80,
                WidthRequest = 80,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });
            mediaGrid.Children.Add(likeHeartGrid);
            // The same heart grid is registered under two names, so a lookup by either the photo
            // name or the video name in this row's scope finds it.
            NameScope.GetNameScope(mediaGrid).RegisterName("GridLikeHeart", likeHeartGrid);
            NameScope.GetNameScope(mediaGrid).RegisterName("GridLikeHeartVideo", likeHeartGrid);
            mainGrid.Children.Add(mediaGrid, 0, 1);

            // Likes and comments.
            var actionsLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(24, 12, 24, 0), Spacing = 8 };
            var likeImage = new Image { HeightRequest = 22, WidthRequest = 22 };
            likeImage.SetBinding(Image.SourceProperty, "LikeImage");
            // The heart icon's source comes from LikeImage on the item, so the item decides how
            // the liked and not-liked states look.
            likeImage.GestureRecognizers.Add(CreateParentCommandTap("LikeFeedCommand"));
            actionsLayout.Children.Add(likeImage);
            var likesLabel = new InStoriesLabel { VerticalOptions = LayoutOptions.Center, AutomationId = "FeedLikes" };
            likesLabel.SetBinding(Label.TextProperty, "Likes");
            actionsLayout.Children.Add(likesLabel);
            var commentImage = new Image { Source = "ic_comment.png", HeightRequest = 22, WidthRequest = 22, Margin = new Thickness(12, 0, 0, 0) };
            // The comment icon, the comment count and the first comment all run the same
            // CommentsFeedCommand.
            commentImage.GestureRecognizers.Add(CreateParentCommandTap("CommentsFeedCommand"));
            actionsLayout.Children.Add(commentImage);
            var commentsLabel = new InStoriesLabel { VerticalOptions = LayoutOptions.Center, AutomationId = "FeedComments" };
            commentsLabel.SetBinding(Label.TextProperty, "Comments");
            commentsLabel.GestureRecognizers.Add(CreateParentCommandTap("CommentsFeedCommand"));
            actionsLayout.Children.Add(commentsLabel);
            mainGrid.Children.Add(actionsLayout, 0, 2);

            // Caption: mentions and hashtags can be tapped.
            var captionLabel = new WordClickableLabel { Margin = new Thickness(24, 8, 24, 0), AutomationId = "FeedCaption" };
            captionLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            captionLabel.SetBinding(Label.TextProperty, "Comment");
            captionLabel.SetBinding(WordClickableLabel.ClickableWordsProperty, new Binding("ClickableWords", BindingMode.OneWay));
            // With source: this the path starts at the template, which reaches the feed view model
            // instead of the row's FeedItem (the label's own BindingContext).
            captionLabel.SetBinding(WordClickableLabel.LinkClickedCommandProperty, new Binding("ParentBindingContext.LinkClickCommand", BindingMode.OneWay, source: this));
            mainGrid.Children.Add(captionLabel, 0, 3);

            // First comment, with its author remarked.
            var firstCommentLabel = new WordClickableLabel { Margin = new Thickness(24, 4, 24, 0) };
            firstCommentLabel.SetDynamicResource(Label.TextColorProperty, "GrayColor");
            firstCommentLabel.SetBinding(IsVisibleProperty, "HasFirstComment");
            // Joins the two values with one space, so author "ana" and message "hola" give "ana
            // hola".
            firstCommentLabel.SetBinding(Label.TextProperty, new MultiBinding
            {
                Bindings = { new Binding("FirstComment.Author.UserName"), new Binding("FirstComment.Message") },
                StringFormat = "{0} {1}"
            });
            firstCommentLabel.SetBinding(WordClickableLabel.RemarkableWordsProperty, new Binding("RemarkableWords", BindingMode.OneWay));
            firstCommentLabel.GestureRecognizers.Add(CreateParentCommandTap("CommentsFeedCommand"));
            mainGrid.Children.Add(firstCommentLabel, 0, 4);

            var dateLabel = new InStoriesLabel { Margin = new Thickness(24, 4, 24, 0), FontSize = 12 };
            dateLabel.SetDynamicResource(Label.TextColorProperty, "GrayColor");
            dateLabel.SetBinding(Label.TextProperty, "Date");
            mainGrid.Children.Add(dateLabel, 0, 5);

            Content = mainGrid;
        }

        /// <summary>
        /// A tap calling a command of the feed view model with this row's item.
        /// </summary>
        private TapGestureRecognizer CreateParentCommandTap(string commandName)
        {
            // Both bindings use the template as their source. The command is read from
            // ParentBindingContext, and the parameter is the template's BindingContext, the row's
            // FeedItem. Both follow later changes of either context.
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext." + commandName, source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: this));
            return tap;
        }

        /// <summary>
        /// Places the template's media view in the row.
        /// </summary>
        private static void FeedMediaViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is FeedBaseTemplate template)
            {
                // A value that isn't a View, null included, leaves the media area empty.
                template.mediaContent.Content = newValue as View;
            }
        }

        /// <summary>
        /// A tap on the media opens the publication; true when the detail page is being opened
        /// (the feed's videos are then stopped).
        /// </summary>
        protected Task<bool> OnFeedSingleTap()
        {
            // Nothing happens while the feed is refreshing, or when either context isn't of the
            // expected type.
            if (ParentBindingContext is ISFeedPageViewModel viewModel && BindingContext is FeedItem feedItem && !viewModel.IsRefreshing)
            {
                // FeedCommand is executed with a null parameter, so the publication is handed over
                // only by setting FeedItemSelected first.
                viewModel.FeedItemSelected = feedItem;
                viewModel.FeedCommand.Execute(null);
                // The result is known at once, so an already finished Task is returned; callers
                // can await it even though no asynchronous work takes place.
                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// A double tap on the media likes the publication and shows the heart over it.
        /// </summary>
        protected async void OnFeedDoubleTap(Grid heartGrid)
        {
            if (ParentBindingContext is ISFeedPageViewModel viewModel && BindingContext is FeedItem feedItem)
            {
                // Same order as the single tap: select the item first, then run the like command
                // with no parameter.
                viewModel.FeedItemSelected = feedItem;
                viewModel.ImageLikeFeedCommand.Execute(null);
            }

            // The heart animation runs even when no like is sent because a context is missing.
            Grid heart = heartGrid ?? likeHeartGrid;
            // Opacity is reset because the previous fade left it at 0; without this a second
            // double tap would show nothing.
            heart.Opacity = 1;
            heart.IsVisible = true;
            // The fade takes 800 ms, after which the grid is hidden again, back in its starting
            // state.
            await heart.FadeTo(0, 800);
            heart.IsVisible = false;
        }
    }
}
