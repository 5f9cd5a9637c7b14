/*
 * Lets the user edit a feed item's comment, with the item's media shown above the comment editor.
 * On appearing, the page sizes the media row from the item's video, sets up the navigation bar,
 * and raises a resizable-page flag that is cleared again on disappearing. It then fixes the editor
 * area to the space the media grid takes and focuses the editor. Keyboard status changes switch
 * the editor row between that fixed height and a star row.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISFeedEditPage : ISFeedEditPageXaml
    {
        public ISFeedEditPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The media row defaults to a square as wide as the screen; only a non-vertical video
            // replaces this with its resized height.
            var videoHeight = new GridLength(Globals.ScreenWidth);
            FeedItem feedItem = BindingContext.FeedItem;
            if (feedItem.HasVideo && !feedItem.VideoItem.IsVertical)
            {
                float ratio;
                videoHeight = new GridLength(feedItem.VideoItem.GetResizedHeight(null, out ratio));
            }
            // This must run before SetSizesWithClosedKeyboard below, which reads this row's
            // height.
            FeedGrid.RowDefinitions[1] = new RowDefinition { Height = videoHeight };
            GetNavigationBarConfiguration().Configure(NavigationBar);

            // Sent with true here and with false in OnDisappearing, so the flag is only set while
            // the page is shown.
            MessagingCenter.Send<Application, bool>(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
            SetSizesWithClosedKeyboard();
            OpenTextCommentEditor().ConfigureAwait(false);
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Send<Application, bool>(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
            if (BindingContext.FeedItem.HasVideo)
            {
                // The player is disposed only when the item has a video.
                VideoPlayer.ForceDispose();
            }
            base.OnDisappearing();
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            if (keyboardStatus == KeyboardStatus.Closing)
            {
                SetSizesWithClosedKeyboard();
            }
            else if (keyboardStatus == KeyboardStatus.Opening)
            {
                SetSizesWithOpenedKeyboard();
            }

            // On Android, Opening leaves the top margin at -30 until Opened resets it to 0. On
            // Closing, both blocks run in turn, so the margin ends at 0.
            if ((keyboardStatus == KeyboardStatus.Closing) || (keyboardStatus == KeyboardStatus.Opening))
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    NavigationBar.Margin = new Thickness(0, -30, 0, 0);
                }
            }
            if ((keyboardStatus == KeyboardStatus.Opened) ||
                ((Device.RuntimePlatform == Device.Android) && (keyboardStatus == KeyboardStatus.Closing)))
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    NavigationBar.WindowLimitsDroid = false;
                    NavigationBar.Margin = new Thickness(0);
                }
            }
        }

        private void SetSizesWithClosedKeyboard()
        {
            // The editor row fills what the feed grid covers below MainGrid's first row. For
            // example, feed rows of 60 and 360 with a first main row of 100 give 60 + 360 − 100 =
            // 320.
            double gridHeight = FeedGrid.RowDefinitions[0].Height.Value + FeedGrid.RowDefinitions[1].Height.Value;
            MainGrid.RowDefinitions[1] = new RowDefinition
            {
                Height = new GridLength(gridHeight - MainGrid.RowDefinitions[0].Height.Value)
            };
            EditorComment.FixAndroidTextWrapping();
            EditorComment.Margin = new Thickness(0);
        }
        private void SetSizesWithOpenedKeyboard()
        {
            // A star row lets the editor take the remaining space while the keyboard is up.
            MainGrid.RowDefinitions[1] = new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            };

            // this margin set the view above the keyboard
            EditorComment.Margin = new Thickness(0, 0, 0, PageAttached.GetSafeArea(this).Bottom);
        }

        private async Task OpenTextCommentEditor()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Only on iOS, focusing waits 50 ms after the page appears.
                await Task.Delay(50);
            }
            EditorComment.Focus();
        }

        private NavigationBarConfiguration GetNavigationBarConfiguration()
        {
            // The right action publishes through the binding context's PublishCommand.
            return new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back,
                                                  InStoriesNavigationBar.NavigationAction.EditFeed,
                                                  InStoriesNavigationBar.NavigationAction.None,
                                                  InStoriesNavigationBar.NavigationAction.None)
            {
                Title = TextResources.is_feed_edit_title,
                RightCommand = BindingContext.PublishCommand,
                RightIconIsVisible = true,
                LineIsVisible = true
            };
        }
    }
}
