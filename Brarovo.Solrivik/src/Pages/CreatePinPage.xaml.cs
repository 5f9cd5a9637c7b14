/*
 * Builds the create-PIN page in code: a navigation bar, a scrolling form with instructions and two
 * rows of four PIN entries, a 4x3 on-screen keypad, and a retry modal laid over the form and
 * keypad. The PIN entries and key taps only hold bindings, to HiddenText and
 * OnSelectNumberCommand, so the page's binding context drives all input. Resources are looked up
 * in the page first and then in the application.
 */
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using InetPinEntry = Brarovo.Solrivik.ContentViews.InetPinEntry;
using ScrollView = Xamarin.Forms.ScrollView;

namespace Brarovo.Solrivik.Pages
{
    public partial class CreatePinPage : CreatePinPageXaml
    {
        /// <summary>
        /// InitializeComponent assigns every field. The Pin2 entries are numbered 4 to 7 for their
        /// HiddenText slot, but they sit in columns 0 to 3 of their own grid.
        /// </summary>
        InetNavigationBar NavigationBar;
        InetLabel PinInstructions;
        Grid Pin1;
        InetPinEntry Pin1_0;
        InetPinEntry Pin1_1;
        InetPinEntry Pin1_2;
        InetPinEntry Pin1_3;
        Grid Pin2;
        InetPinEntry Pin2_4;
        InetPinEntry Pin2_5;
        InetPinEntry Pin2_6;
        InetPinEntry Pin2_7;
        InetLabel Number0;
        InetLabel Number1;
        InetLabel Number2;
        InetLabel Number3;
        InetLabel Number4;
        InetLabel Number5;
        InetLabel Number6;
        InetLabel Number7;
        InetLabel Number8;
        InetLabel Number9;
        Image DeleteImage;
        RetryModal RetryModal;

        /// <summary>
        /// The root grid has three rows: the bar in auto row 0, the scroll view in the star row 1,
        /// and the keypad in auto row 2. RetryModal is added last and spans rows 1 and 2, so it
        /// draws over both. Resources is replaced first so that CreatePinEntry can find the
        /// converter. On iOS a top padding of 20 is added.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("StringPinEntryConverter", new StringPinEntryConverter());
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 20, 0, 0) : new Thickness(0);

            var root = new Grid { BackgroundColor = Color.White };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            NavigationBar = new InetNavigationBar();
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetBinding(InetNavigationBar.NavigationPageProperty, "Navigation");
            NavigationBar.Title = Translate("inet_createPin_title");
            NavigationBar.SetValue(InetNavigationBar.LeftIconActionProperty, InetNavigationBar.NavigationAction.Back);
            NavigationBar.NavigationTheme = Theme.Light;
            root.Children.Add(NavigationBar);

            var scroll = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 0)
            };
            Grid.SetRow(scroll, 1);

            var form = new Grid { VerticalOptions = LayoutOptions.Start };
            for (int i = 0; i < 5; i++)
            {
                form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            PinInstructions = new InetLabel { Margin = new Thickness(10, 10) };
            Grid.SetRow(PinInstructions, 0);
            PinInstructions.SetBinding(Label.TextProperty, "Instructions");
            PinInstructions.Style = (Style)FindStaticResource("InetLabelGrayStyle");
            form.Children.Add(PinInstructions);

            var pinLabel = new InetLabel
            {
                Margin = new Thickness(30, 0),
                Text = Translate("inet_createPin_pin"),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(pinLabel, 2);
            pinLabel.Style = (Style)FindStaticResource("InetLabelGrayStyle");
            form.Children.Add(pinLabel);

            Pin1 = CreatePinGrid(LayoutOptions.CenterAndExpand);
            Grid.SetRow(Pin1, 3);
            Pin1_0 = CreatePinEntry(0, "0");
            Pin1.Children.Add(Pin1_0);
            Pin1_1 = CreatePinEntry(1, "1");
            Pin1.Children.Add(Pin1_1);
            Pin1_2 = CreatePinEntry(2, "2");
            Pin1.Children.Add(Pin1_2);
            Pin1_3 = CreatePinEntry(3, "3");
            Pin1.Children.Add(Pin1_3);
            form.Children.Add(Pin1);

            var repeatPinLabel = new InetLabel
            {
                Margin = new Thickness(30, 0),
                Text = Translate("inet_createPin_repeatPin"),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(repeatPinLabel, 4);
            repeatPinLabel.Style = (Style)FindStaticResource("InetLabelGrayStyle");
            form.Children.Add(repeatPinLabel);

            Pin2 = CreatePinGrid(LayoutOptions.Center);
            Grid.SetRow(Pin2, 5);
            Pin2_4 = CreatePinEntry(0, "4");
            Pin2.Children.Add(Pin2_4);
            Pin2_5 = CreatePinEntry(1, "5");
            Pin2.Children.Add(Pin2_5);
            Pin2_6 = CreatePinEntry(2, "6");
            Pin2.Children.Add(Pin2_6);
            Pin2_7 = CreatePinEntry(3, "7");
            Pin2.Children.Add(Pin2_7);
            form.Children.Add(Pin2);

            scroll.Content = form;
            root.Children.Add(scroll);

            var keyboard = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(5),
                ColumnSpacing = 5,
                RowSpacing = 5,
                HeightRequest = 200
            };
            Grid.SetRow(keyboard, 2);
            keyboard.BackgroundColor = (Color)FindStaticResource("ColorGrayBackgroundKeyboardPin");
            for (int i = 0; i < 4; i++)
            {
                keyboard.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            }
            for (int i = 0; i < 3; i++)
            {
                keyboard.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            Number1 = CreateKeyboardNumber("1", 0, 0);
            keyboard.Children.Add(Number1);
            Number2 = CreateKeyboardNumber("2", 0, 1);
            keyboard.Children.Add(Number2);
            Number3 = CreateKeyboardNumber("3", 0, 2);
            keyboard.Children.Add(Number3);
            Number4 = CreateKeyboardNumber("4", 1, 0);
            keyboard.Children.Add(Number4);
            Number5 = CreateKeyboardNumber("5", 1, 1);
            keyboard.Children.Add(Number5);
            Number6 = CreateKeyboardNumber("6", 1, 2);
            keyboard.Children.Add(Number6);
            Number7 = CreateKeyboardNumber("7", 2, 0);
            keyboard.Children.Add(Number7);
            Number8 = CreateKeyboardNumber("8", 2, 1);
            keyboard.Children.Add(Number8);
            Number9 = CreateKeyboardNumber("9", 2, 2);
            keyboard.Children.Add(Number9);

            var emptyKey = new Grid();
            Grid.SetRow(emptyKey, 3);
            Grid.SetColumn(emptyKey, 0);
            emptyKey.Style = (Style)FindStaticResource("KeyboardNoNumberStyle");
            keyboard.Children.Add(emptyKey);

            Number0 = CreateKeyboardNumber("0", 3, 1);
            keyboard.Children.Add(Number0);

            var deleteKey = new Grid();
            Grid.SetRow(deleteKey, 3);
            Grid.SetColumn(deleteKey, 2);
            deleteKey.Style = (Style)FindStaticResource("KeyboardNoNumberStyle");

            DeleteImage = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 28,
                WidthRequest = 28,
                Margin = new Thickness(5),
                Source = ImageSource.FromFile("ic_delete_keyboard.png")
            };
            DeleteImage.GestureRecognizers.Add(CreateNumberTap(DeleteImage));
            deleteKey.Children.Add(DeleteImage);
            keyboard.Children.Add(deleteKey);

            root.Children.Add(keyboard);

            RetryModal = new RetryModal
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(RetryModal, 1);
            Grid.SetRowSpan(RetryModal, 2);
            root.Children.Add(RetryModal);

            Content = root;
        }

        /// <summary>
        /// Creates four auto-width columns, one per digit, so each row is only as wide as its
        /// entries plus the 15 spacing.
        /// </summary>
        private Grid CreatePinGrid(LayoutOptions horizontalOptions)
        {
            var grid = new Grid
            {
                HorizontalOptions = horizontalOptions,
                ColumnSpacing = 15
            };
            for (int i = 0; i < 4; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }
            return grid;
        }

        private InetPinEntry CreatePinEntry(int column, string position)
        {
            var entry = new InetPinEntry();
            Grid.SetColumn(entry, column);
            // The converter is looked up from page resources, so InitializeComponent must register
            // it before any PIN entry is created, or the binding gets no converter.
            var converter = (IValueConverter)FindStaticResource("StringPinEntryConverter");
            // The position parameter picks one digit of the shared HiddenText: the first row uses
            // 0 to 3 and the repeat row 4 to 7, so both rows bind to one eight-slot value.
            entry.SetBinding(InetPinEntry.TextProperty, new Binding("HiddenText", converter: converter, converterParameter: position));
            return entry;
        }

        /// <summary>
        /// Places a digit key by keypad row and column. For example, "0" goes to row 3, column 1,
        /// between the empty key and the delete key.
        /// </summary>
        private InetLabel CreateKeyboardNumber(string text, int row, int column)
        {
            var label = new InetLabel { Text = text };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            label.Style = (Style)FindStaticResource("KeyboardButtonStyle");
            label.GestureRecognizers.Add(CreateNumberTap(label));
            return label;
        }

        /// <summary>
        /// Digit labels and the delete image share this one command binding, which resolves by path
        /// against the inherited binding context.
        /// </summary>
        private TapGestureRecognizer CreateNumberTap(View key)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "OnSelectNumberCommand");
            // The command receives the tapped view itself, either a digit label or the delete
            // image, not a digit value.
            tap.CommandParameter = key;
            return tap;
        }

        /// <summary>
        /// Page resources win over application resources. Returns null when neither has the key,
        /// which makes the Color cast above throw.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Calls TranslateExtension from code with a null service provider and casts its result to
        /// string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
