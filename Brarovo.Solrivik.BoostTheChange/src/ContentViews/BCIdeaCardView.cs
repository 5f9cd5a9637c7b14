/*
 * Builds an idea card entirely in code, and all of its content comes from bindings to the IdeaItem
 * set as binding context. The scrolled stack holds the header icons, the answers with their
 * titles, the checked goals, the link and the user. Each answer is a title plus an original label
 * and a translated label, and all three bind visibility through one shared converter instance. The
 * options icon runs ShowPickerCommand with the idea as parameter. The overlays and the see-more
 * label start hidden and are left for handlers of the card's events to manage.
 */
using System;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Converters;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    /// <summary>
    /// The card of one idea (bound to an IdeaItem): its answers, goals and author, with translate
    /// and options buttons. The card frame holds a grid of the scrolled text, two overlays and the
    /// "see more" label, in that order; the pages showing ideas size and expand it through the
    /// events, whose sender is the inner element.
    /// </summary>
    public class BCIdeaCardView : Frame
    {
        /// <summary>
        /// The options tap binds to this property with the card as source, so a command assigned
        /// after construction is still picked up.
        /// </summary>
        public static readonly BindableProperty ShowPickerCommandProperty =
            BindableProperty.Create(nameof(ShowPickerCommand), typeof(ICommand), typeof(BCIdeaCardView), null);

        public ICommand ShowPickerCommand
        {
            get => (ICommand)GetValue(ShowPickerCommandProperty);
            set => SetValue(ShowPickerCommandProperty, value);
        }

        /// <summary>
        /// Raised with the inner stack layout as sender, so a handler gets the full laid-out
        /// content rather than the scroll view that clips it.
        /// </summary>
        public event EventHandler StackLayoutSizeChanged;
        public event EventHandler SeeMoreClicked;
        public event EventHandler TranslateIdeaTapped;

        public BCIdeaCardView()
        {
            // The colours are read once when the card is built. A missing resource key throws at
            // construction.
            var white = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            var black = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            var nullOrEmptyBooleanConverter = new NullOrEmptyBooleanConverter();

            HasShadow = false;
            CornerRadius = 0;
            Padding = new Thickness(16, 2, 0, 2);
            Margin = new Thickness(16, 10, 16, 0);
            BackgroundColor = black;
            // The border follows the path SelectedCategory.Color on the bound item, so it updates
            // with the item without the card being rebuilt.
            this.SetBinding(BorderColorProperty, "SelectedCategory.Color");

            var content = new StackLayout { Spacing = 0, Padding = new Thickness(0, 16, 16, 16) };
            content.SizeChanged += (sender, e) => StackLayoutSizeChanged?.Invoke(sender, e);

            // Header: translate and options.
            var header = new Grid { ColumnSpacing = 0 };
            // The star column takes the spare width and pushes the two auto-sized icons to the
            // right edge.
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var translate = new StackLayout { Padding = new Thickness(4, 0) };
            // Shown only while the bound Translatable is true.
            translate.SetBinding(VisualElement.IsVisibleProperty, "Translatable");
            translate.Children.Add(new InetIcon { Source = "ic_translatable_bc_white", HeightRequest = 19, WidthRequest = 19, ThemeIsApplied = false });
            var translateTap = new TapGestureRecognizer();
            translateTap.Tapped += (sender, e) => TranslateIdeaTapped?.Invoke(sender, e);
            translate.GestureRecognizers.Add(translateTap);
            Grid.SetColumn(translate, 1);
            header.Children.Add(translate);

            var options = new InetIcon { Source = "ic_options_bc_white", HeightRequest = 24, WidthRequest = 24, ThemeIsApplied = false, Margin = new Thickness(8, 0, 0, 0) };
            // Shown only when AuthorId is non-empty and equals the signed-in user's employee id.
            options.SetBinding(VisualElement.IsVisibleProperty, new Binding("AuthorId", converter: new AuthorVisibilityConverter()));
            var optionsTap = new TapGestureRecognizer();
            // The command binds to the card itself. The parameter binding "." takes the inherited
            // binding context, so the command receives the IdeaItem.
            optionsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ShowPickerCommand), source: this));
            optionsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            options.GestureRecognizers.Add(optionsTap);
            Grid.SetColumn(options, 2);
            header.Children.Add(options);
            content.Children.Add(header);

            // Every answer follows this pattern. The title and the translated label use converter
            // parameter "true" and the original uses "false", so the same converter gives the two
            // labels opposite results.
            AddAnswer(content, "bc_solution", nameof(IdeaItem.Solution), nameof(IdeaItem.TranslatedSolution), white, nullOrEmptyBooleanConverter);

            // Goals the idea pursues.
            content.Children.Add(CreateTitle("bc_goals", white));
            // A row is created for every goal, but each row hides itself while its IsChecked is
            // false, so only chosen goals take space.
            var goals = new BindableStackLayout { Spacing = 0 };
            goals.SetBinding(BindableStackLayout.ItemsSourceProperty, nameof(IdeaItem.Goals));
            goals.ItemTemplate = new Xamarin.Forms.DataTemplate(() =>
            {
                var goalRow = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
                goalRow.SetBinding(VisualElement.IsVisibleProperty, nameof(GoalItem.IsChecked));
                var goalIcon = new CachedImage { HeightRequest = 32, WidthRequest = 32, Margin = new Thickness(0, 8, 4, 0) };
                goalIcon.SetBinding(CachedImage.SourceProperty, nameof(GoalItem.GoalIcon));
                var goalTitle = new InetLabel { TextColor = white, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(4, 8, 0, 0) };
                goalTitle.SetBinding(Label.TextProperty, nameof(GoalItem.EnumeratedTitle));
                goalRow.Children.Add(goalIcon);
                goalRow.Children.Add(goalTitle);
                return goalRow;
            });
            content.Children.Add(goals);

            AddAnswer(content, "bc_impact", nameof(IdeaItem.Impact), nameof(IdeaItem.TranslatedImpact), white, nullOrEmptyBooleanConverter);
            AddAnswer(content, "bc_inspiration", nameof(IdeaItem.Inspiration), nameof(IdeaItem.TranslatedInspiration), white, nullOrEmptyBooleanConverter);
            AddAnswer(content, "bc_needs", nameof(IdeaItem.Needs), nameof(IdeaItem.TranslatedNeeds), white, nullOrEmptyBooleanConverter);
            AddAnswer(content, "bc_budget", nameof(IdeaItem.Budget), nameof(IdeaItem.TranslatedBudget), white, nullOrEmptyBooleanConverter);
            AddAnswer(content, "bc_who", nameof(IdeaItem.Who), nameof(IdeaItem.TranslatedWho), white, nullOrEmptyBooleanConverter);
            AddAnswer(content, "bc_time", nameof(IdeaItem.Time), nameof(IdeaItem.TranslatedTime), white, nullOrEmptyBooleanConverter);
            AddAnswer(content, "bc_risk", nameof(IdeaItem.Risks), nameof(IdeaItem.TranslatedRisks), white, nullOrEmptyBooleanConverter);

            // The link title hides by the same rule as the answer titles. The link itself has a
            // single label and no translated counterpart.
            content.Children.Add(CreateTitle("bc_link", white, nameof(IdeaItem.Link), nullOrEmptyBooleanConverter));
            var link = new InetLabel { TextColor = white };
            link.SetBinding(Label.TextProperty, nameof(IdeaItem.Link));
            content.Children.Add(link);

            var user = new InetLabel { TextColor = white, Margin = new Thickness(0, 16, 0, 0) };
            // The font size is a dynamic resource, so it follows changes to that resource key at
            // runtime.
            user.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            user.SetBinding(Label.TextProperty, nameof(IdeaItem.User));
            content.Children.Add(user);

            // The scroll bar is hidden, but the stack still scrolls within whatever height the
            // pages give the card.
            var scroll = new Xamarin.Forms.ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never, Content = content };

            // Overlays over the cut text, and the label that shows it whole.
            var backwardOverlay = new ContentView { IsVisible = false, HeightRequest = 40, VerticalOptions = LayoutOptions.End, BackgroundColor = (Color)Application.Current.Resources["TransparentBoostTheChange"], InputTransparent = true };
            // Both overlays sit at the bottom and are input-transparent, so even when shown,
            // touches pass through them to the text below.
            var forwardOverlay = new ContentView { IsVisible = false, HeightRequest = 20, VerticalOptions = LayoutOptions.End, BackgroundColor = black, InputTransparent = true };
            // The text is translated once at construction, with a null service provider, and then
            // upper-cased. It does not change if the language changes later.
            var seeMore = new InetLabel
            {
                IsVisible = false,
                TextColor = white,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 16, 8),
                Text = ((string)new TranslateExtension { Text = "see_more" }.ProvideValue(null)).ToUpper()
            };
            var seeMoreTap = new TapGestureRecognizer();
            // Unlike the other two events, this passes the label itself as sender, not the sender
            // that Tapped supplied.
            seeMoreTap.Tapped += (sender, e) => SeeMoreClicked?.Invoke(seeMore, e);
            seeMore.GestureRecognizers.Add(seeMoreTap);

            // Children are added without rows or columns, so all four share one cell. Later
            // children draw on top of earlier ones.
            var grid = new Grid();
            grid.Children.Add(scroll);
            grid.Children.Add(backwardOverlay);
            grid.Children.Add(forwardOverlay);
            grid.Children.Add(seeMore);
            Content = grid;
        }

        /// <summary>
        /// Translates the key once and upper-cases it. With visibleWhenPath, visibility binds to
        /// that path through the converter with parameter "true"; without it, the title is always
        /// visible.
        /// </summary>
        private static InetLabel CreateTitle(string key, Color color, string visibleWhenPath = null, IValueConverter converter = null)
        {
            var title = new InetLabel
            {
                TextColor = color,
                Margin = new Thickness(0, 16, 0, 4),
                Text = ((string)new TranslateExtension { Text = key }.ProvideValue(null)).ToUpper()
            };
            title.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            if (visibleWhenPath != null)
            {
                title.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibleWhenPath, converter: converter, converterParameter: "true"));
            }
            return title;
        }

        /// <summary>
        /// A title and its answer; the translated answer replaces the original while it is set.
        /// </summary>
        private static void AddAnswer(StackLayout content, string titleKey, string path, string translatedPath, Color color, IValueConverter nullOrEmptyBooleanConverter)
        {
            // The title's visibility reads the original answer's path, not the translated one.
            content.Children.Add(CreateTitle(titleKey, color, path, nullOrEmptyBooleanConverter));

            var original = new InetLabel { TextColor = color };
            original.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
            original.SetBinding(Label.TextProperty, path);
            // Both labels bind visibility to the translated path, with parameters "false" and
            // "true". This opposite pair is what lets the translation take the original's place.
            original.SetBinding(VisualElement.IsVisibleProperty, new Binding(translatedPath, converter: nullOrEmptyBooleanConverter, converterParameter: "false"));
            content.Children.Add(original);

            var translated = new InetLabel { TextColor = color };
            translated.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
            translated.SetBinding(Label.TextProperty, translatedPath);
            translated.SetBinding(VisualElement.IsVisibleProperty, new Binding(translatedPath, converter: nullOrEmptyBooleanConverter, converterParameter: "true"));
            content.Children.Add(translated);
        }
    }
}
