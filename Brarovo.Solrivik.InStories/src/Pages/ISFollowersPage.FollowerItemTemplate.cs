/*
 * Builds in code the view for one row of a followers list: a circular profile photo, the full name
 * over an "@" user name, and a column of follow buttons. LoadDataTemplate creates a new tree on
 * each call, and every binding in it resolves against the row's item (FullName, UserName, Photo
 * and the three follow-state flags). The helpers give the two theme-specific images and the three
 * buttons their shared settings. Each button's command is found on the enclosing ISFollowersPage.
 * Resource keys are looked up in Application.Current, and a missing key yields null.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISFollowersPage : ISFollowersPageXaml
    {
        private sealed partial class FollowerItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var root = new Grid
                {
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };
                // Passing false keeps the root grid as a real layout rather than letting it be
                // compressed away.
                CompressedLayout.SetIsHeadless(root, false);
                // The columns are 60 units for the photo, the remaining width for the name texts
                // and a fixed 140 for the buttons. The two 30-unit rows hold the full name and the
                // user name.
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(140) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

                // Both images sit in the same cell. CreateProfileImage makes the first visible
                // only in the light theme and the second only in the dark theme, so exactly one is
                // shown, each with its own placeholder.
                root.Children.Add(CreateProfileImage(true, "ic_profile_small.png"));
                root.Children.Add(CreateProfileImage(false, "ic_profile_small_white.png"));

                var fullNameLabel = new InStoriesLabelBold
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(fullNameLabel, 0);
                Grid.SetColumn(fullNameLabel, 1);
                // If the StringCaseConverter resource is missing or is not an IValueConverter, the
                // "as" cast gives null and FullName is shown unconverted. When the converter
                // exists, it receives "c" as its parameter.
                fullNameLabel.SetBinding(Label.TextProperty, new Binding("FullName", converter: FindResource("StringCaseConverter") as IValueConverter, converterParameter: "c"));
                // Dynamic resources let the colour and size follow later changes to the resource
                // dictionaries.
                fullNameLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
                fullNameLabel.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
                root.Children.Add(fullNameLabel);

                var userNameGrid = new Grid
                {
                    ColumnSpacing = 0d
                };
                CompressedLayout.SetIsHeadless(userNameGrid, true);
                Grid.SetRow(userNameGrid, 1);
                Grid.SetColumn(userNameGrid, 1);
                // The nested grid declares three auto-sized columns, but only columns 0 and 1
                // receive children.
                userNameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                userNameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                userNameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var atLabel = new InStoriesLabel
                {
                    Text = "@",
                    VerticalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(atLabel, 0);
                atLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
                atLabel.SetDynamicResource(Label.FontSizeProperty, "13MonumentGroteskSize");
                userNameGrid.Children.Add(atLabel);

                var userNameLabel = new InStoriesLabel
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(userNameLabel, 1);
                userNameLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
                userNameLabel.SetDynamicResource(Label.FontSizeProperty, "13MonumentGroteskSize");
                userNameLabel.SetBinding(Label.TextProperty, new Binding("UserName"));
                userNameGrid.Children.Add(userNameLabel);

                root.Children.Add(userNameGrid);

                var buttonGrid = new Grid
                {
                    Padding = new Thickness(10d, 0d, 10d, 0d),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The grid is made headless only when the resource exists, is a bool and is true.
                // A missing key or any non-bool value leaves it a real layout.
                CompressedLayout.SetIsHeadless(buttonGrid, FindResource("CompressedLayoutDisabledOniOS") is bool headless && headless);
                Grid.SetColumn(buttonGrid, 2);
                Grid.SetRow(buttonGrid, 0);
                // The button area spans both rows, so it is centred against the full 60-unit row
                // height.
                Grid.SetRowSpan(buttonGrid, 2);

                var followButton = new InStoriesButton();
                // The follow button has a minimum height of 35, while the two transparent buttons
                // use 40.
                ConfigureButton(followButton, 35, "is_profile_follow_button", "BindingContext.FollowTappedCommand");
                // The follow button shows only when the item is not followed, is not the current
                // user and has no pending request.
                var followTrigger = new MultiTrigger(typeof(InStoriesButton));
                followTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsFollowed"), Value = false });
                followTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsOwnUser"), Value = false });
                followTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsPendingAcceptanceMyFollow"), Value = false });
                followTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                followButton.Triggers.Add(followTrigger);
                buttonGrid.Children.Add(followButton);

                var followingButton = new InStoriesButtonTransparent();
                ConfigureButton(followingButton, 40, "is_profile_following_button", "BindingContext.UnFollowTappedCommand");
                var followingTrigger = new MultiTrigger(typeof(InStoriesButtonTransparent));
                // The conditions differ from the follow trigger only in IsFollowed being true.
                // Because of this, at most one of these two buttons can be visible.
                followingTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsFollowed"), Value = true });
                followingTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsOwnUser"), Value = false });
                followingTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsPendingAcceptanceMyFollow"), Value = false });
                followingTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                followingButton.Triggers.Add(followingTrigger);
                buttonGrid.Children.Add(followingButton);

                var pendingButton = new InStoriesButtonTransparent();
                // A pending request binds the same unfollow command as the following button.
                // Tapping either one therefore reaches UnFollowTappedCommand with the row item.
                ConfigureButton(pendingButton, 40, "is_profile_follow_pending", "BindingContext.UnFollowTappedCommand");
                var pendingTrigger = new MultiTrigger(typeof(InStoriesButtonTransparent));
                // This trigger does not test IsFollowed, so the pending flag alone decides between
                // this button and the other two.
                pendingTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsPendingAcceptanceMyFollow"), Value = true });
                pendingTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsOwnUser"), Value = false });
                pendingTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                pendingButton.Triggers.Add(pendingTrigger);
                buttonGrid.Children.Add(pendingButton);

                root.Children.Add(buttonGrid);

                return root;
            }

            private static CachedImage CreateProfileImage(bool visibleInLightTheme, string placeholder)
            {
                // RetryCount 0 means a failed load goes straight to the error placeholder.
                // Downsampling to 100 device-independent units is twice the 50-unit requested
                // width.
                var image = new CachedImage
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 50d,
                    RetryCount = 0,
                    DownsampleWidth = 100d,
                    DownsampleUseDipUnits = true,
                    ErrorPlaceholder = placeholder,
                    LoadingPlaceholder = placeholder,
                    Margin = new Thickness(10d)
                };
                Grid.SetColumn(image, 0);
                Grid.SetRow(image, 0);
                Grid.SetRowSpan(image, 2);
                // With visibleInLightTheme set to true, the image is visible in the light theme
                // and hidden in the dark theme. With false, the reverse applies.
                image.SetOnAppTheme(VisualElement.IsVisibleProperty, visibleInLightTheme, !visibleInLightTheme);
                image.SetBinding(CachedImage.SourceProperty, new Binding("Photo"));
                // The circle crop is applied after downsampling, to the loaded bitmap.
                image.Transformations.Add(new CircleTransformation());
                return image;
            }

            /// <summary>
            /// Every button starts hidden, and only its MultiTrigger sets IsVisible to true. When
            /// the trigger's conditions stop holding, the trigger's setter is undone and the button
            /// hides again.
            /// </summary>
            private static void ConfigureButton(Button button, int minHeight, string textKey, string commandPath)
            {
                button.HorizontalOptions = LayoutOptions.FillAndExpand;
                button.VerticalOptions = LayoutOptions.Center;
                button.SetDynamicResource(Button.FontFamilyProperty, "ABCMonumentGroteskBold");
                button.SetDynamicResource(Button.FontSizeProperty, "14MonumentGroteskSize");
                button.IsVisible = false;
                // The text is translated once, when the tree is built. A later change of language
                // does not update buttons that already exist.
                button.Text = Translate(textKey);
                button.SetValue(ButtonBase.MinHeightProperty, minHeight);
                button.SetValue(ButtonBase.MaxLinesProperty, 3);
                // Binding "." passes the whole row item as the command parameter.
                button.SetBinding(Button.CommandParameterProperty, new Binding("."));
                // The row's own BindingContext is the item, so the command is read from the
                // BindingContext of the nearest ancestor ISFollowersPage. For example, commandPath
                // "BindingContext.FollowTappedCommand" resolves to that page's view model
                // property.
                button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ISFollowersPage))));
            }

            private static string Translate(string key)
            {
                // ProvideValue is called without a service provider. Any result that is not a
                // string becomes null, which leaves the button without text.
                return new TranslateExtension { Text = key }.ProvideValue(null) as string;
            }

            private static object FindResource(string key)
            {
                object value = null;
                // The null-conditional calls return null when there is no current application, no
                // resource dictionary, or the key is absent.
                Application.Current?.Resources?.TryGetValue(key, out value);
                return value;
            }
        }
    }
}
