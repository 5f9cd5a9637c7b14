/*
 * Builds in code the row view for a list of users: a grid with a round profile photo, the full
 * name over an "@user name" line, and a follow-state button area. Labels, photo and trigger
 * conditions bind to the row item (Photo, FullName, UserName, IsFollowed,
 * IsPendingAcceptanceMyFollow, IsOwnUser). Button commands bind through the page, so a tap reaches
 * the page's BindingContext with the item as parameter. The three buttons share one cell and start
 * hidden, and their trigger conditions exclude one another, so no two are shown together. Static
 * resources are looked up on the page first, then on the application.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISFollowedPage : ISFollowedPageXaml
    {
        /// <summary>
        /// Each call builds a new, unshared view tree and returns its root grid, so it can be
        /// called once per row.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // Column widths are 60 for the photo, the remaining space for the text and 140 for the
            // buttons. The two rows of 30 give a row height of 60.
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(60) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(140) },
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(30) },
                }
            };
            // Passing false keeps this grid as a real layout rather than folding it into its
            // parent.
            CompressedLayout.SetIsHeadless(grid, false);

            // Both photos fill column 0 across rows 0 and 1 (left 0, right 1, top 0, bottom 2).
            // The theme setting in CreatePhoto shows only one of them at a time.
            grid.Children.Add(CreatePhoto("ic_profile_small.png", true), 0, 1, 0, 2);
            grid.Children.Add(CreatePhoto("ic_profile_small_white.png", false), 0, 1, 0, 2);

            var nameLabel = new InStoriesLabelBold
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End
            };
            // The cast throws if the resource is not an IValueConverter. The converter receives
            // the parameter "c".
            nameLabel.SetBinding(Label.TextProperty, new Binding("FullName", converter: (IValueConverter)GetStaticResource("StringCaseConverter"), converterParameter: "c"));
            nameLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            nameLabel.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            // The name is bottom-aligned in row 0 and the user name is top-aligned in row 1, so
            // the two text lines meet at the row boundary.
            grid.Children.Add(nameLabel, 1, 0);

            // Auto columns take the width of their content. Only columns 0 and 1 receive children,
            // so the third stays at zero width.
            var userNameGrid = new Grid
            {
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                }
            };
            CompressedLayout.SetIsHeadless(userNameGrid, false);

            var atLabel = new InStoriesLabel
            {
                Text = "@",
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            atLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
            atLabel.SetDynamicResource(Label.FontSizeProperty, "13MonumentGroteskSize");
            userNameGrid.Children.Add(atLabel, 0, 0);

            var userNameLabel = new InStoriesLabel
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            userNameLabel.SetBinding(Label.TextProperty, "UserName");
            userNameLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
            userNameLabel.SetDynamicResource(Label.FontSizeProperty, "13MonumentGroteskSize");
            userNameGrid.Children.Add(userNameLabel, 1, 0);

            grid.Children.Add(userNameGrid, 1, 1);

            var buttonsGrid = new Grid
            {
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The cast throws if the resource is missing or not a bool.
            CompressedLayout.SetIsHeadless(buttonsGrid, (bool)GetStaticResource("CompressedLayoutDisabledOniOS"));
            Grid.SetRowSpan(buttonsGrid, 2);

            //[Bind] DataTrigger para Visible del botón si el usuario NO está ya seguido, NO ha pedido permiso anteriormente y NO es el propio.
            buttonsGrid.Children.Add(SetUpFollowButton(
                new InStoriesButton(),
                "is_profile_follow_button",
                "BindingContext.FollowTappedCommand",
                new MultiTrigger(typeof(InStoriesButton))
                {
                    Conditions =
                    {
                        CreateCondition("IsFollowed", "False"),
                        CreateCondition("IsPendingAcceptanceMyFollow", "False"),
                        CreateCondition("IsOwnUser", "False")
                    }
                }));

            //[Bind] DataTrigger para Visible del botón si el usuario ya sigue a la persona, NO ha pedido permiso anteriormente y NO es el propio.
            buttonsGrid.Children.Add(SetUpFollowButton(
                new InStoriesButtonTransparent(),
                "is_profile_following_button",
                "BindingContext.UnFollowTappedCommand",
                new MultiTrigger(typeof(InStoriesButtonTransparent))
                {
                    Conditions =
                    {
                        CreateCondition("IsFollowed", "True"),
                        CreateCondition("IsPendingAcceptanceMyFollow", "False"),
                        CreateCondition("IsOwnUser", "False")
                    }
                }));

            //[Bind] DataTrigger para Visible del botón si el usuario ha pedido permiso y NO es el propio.
            buttonsGrid.Children.Add(SetUpFollowButton(
                new InStoriesButtonTransparent(),
                "is_profile_follow_pending",
                "BindingContext.UnFollowTappedCommand",
                new MultiTrigger(typeof(InStoriesButtonTransparent))
                {
                    Conditions =
                    {
                        CreateCondition("IsPendingAcceptanceMyFollow", "True"),
                        CreateCondition("IsOwnUser", "False")
                    }
                }));

            // Left 2, right 3, top 0, bottom 2 places the buttons in column 2 across both rows.
            grid.Children.Add(buttonsGrid, 2, 3, 0, 2);

            return grid;
        }

        /// <summary>
        /// With visibleOnLight true the image shows under the light theme and hides under the dark
        /// one. False gives the reverse.
        /// </summary>
        private static CachedImage CreatePhoto(string placeholder, bool visibleOnLight)
        {
            // RetryCount 0 means a failed download is not retried and the error placeholder stays.
            // Downsampling to 100 dip keeps twice the 50-wide request.
            var image = new CachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 50,
                RetryCount = 0,
                DownsampleWidth = 100,
                DownsampleUseDipUnits = true,
                ErrorPlaceholder = placeholder,
                LoadingPlaceholder = placeholder,
                Margin = new Thickness(10)
            };
            Grid.SetRowSpan(image, 2);
            image.SetBinding(CachedImage.SourceProperty, "Photo");
            image.SetOnAppTheme(VisualElement.IsVisibleProperty, visibleOnLight, !visibleOnLight);
            image.Transformations.Add(new CircleTransformation());
            return image;
        }

        /// <summary>
        /// Mutates and returns the same button, so the call can be nested directly in Children.Add.
        /// </summary>
        private Button SetUpFollowButton(Button button, string textKey, string commandPath, MultiTrigger visibleTrigger)
        {
            button.HorizontalOptions = LayoutOptions.FillAndExpand;
            button.VerticalOptions = LayoutOptions.Center;
            button.SetDynamicResource(Button.FontFamilyProperty, "ABCMonumentGroteskBold");
            button.SetDynamicResource(Button.FontSizeProperty, "14MonumentGroteskSize");
            // Hidden is the base state. The trigger's setter overrides it only while every
            // condition holds and reverts when any condition stops holding.
            button.IsVisible = false;
            // The translation is resolved once, when the row is built, and stored as plain text
            // rather than as a binding.
            button.Text = (string)new TranslateExtension { Text = textKey }.ProvideValue(null);
            button.SetValue(ButtonBase.MinHeightProperty, 40);
            button.SetValue(ButtonBase.MaxLinesProperty, 3);
            // "." passes the row item itself to the command.
            button.SetBinding(Button.CommandParameterProperty, ".");
            // With the page as source, the path reads the command from the page's BindingContext
            // instead of from the row item.
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: this));

            // The setter is added here so callers supply only the conditions.
            visibleTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            button.Triggers.Add(visibleTrigger);
            return button;
        }

        private static BindingCondition CreateCondition(string path, string value)
        {
            // The binding path is relative to the row item. The expected value is given as the
            // string passed in.
            return new BindingCondition { Binding = new Binding(path), Value = value };
        }

        private object GetStaticResource(string key)
        {
            // Page resources are checked first, so a page entry shadows an application entry with
            // the same key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            // Indexing the application dictionary throws if the key is absent there too.
            return Application.Current.Resources[key];
        }
    }
}
