/*
 * Shows a date picker as a popup and hands the chosen date back through a two-way bindable Date.
 * When the popup appears, Date is copied into InternalDate, which is the working value the user
 * edits. Only the Done handler copies InternalDate back into Date; Clear, the back button and a
 * background tap just close. Every path closes through Close, which pops the popup and then raises
 * OnClosing.
 */
namespace Brarovo.Solrivik.Comun.Pages
{
    using System;
    using Rg.Plugins.Popup.Extensions;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPopup : PopupPage
    {
        #region Properties
        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(
            propertyName: "MinimumDate",
            returnType: typeof(DateTime),
            declaringType: typeof(CalendarPopup),
            defaultValue: new DateTime(1900, 1, 1),
            defaultBindingMode: BindingMode.OneWay);

        public DateTime MinimumDate
        {
            get { return (DateTime)GetValue(MinimumDateProperty); }
            set { SetValue(MinimumDateProperty, value); }
        }

        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(
            propertyName: "MaximumDate",
            returnType: typeof(DateTime),
            declaringType: typeof(CalendarPopup),
            defaultValue: new DateTime(2100, 12, 31),
            defaultBindingMode: BindingMode.OneWay);

        public DateTime MaximumDate
        {
            get { return (DateTime)GetValue(MaximumDateProperty); }
            set { SetValue(MaximumDateProperty, value); }
        }

        /// <summary>
        /// Two-way by default, so a date committed by the Done handler flows back to whatever the
        /// caller bound here.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create(
            propertyName: "Date",
            returnType: typeof(DateTime),
            declaringType: typeof(CalendarPopup),
            defaultBindingMode: BindingMode.TwoWay);

        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public event EventHandler OnClearTapped;
        public event EventHandler OnDoneTapped;
        public event EventHandler OnClosing;

        /// <summary>
        /// "d" is the standard .NET short-date format string.
        /// </summary>
        public static readonly BindableProperty FormatProperty = BindableProperty.Create(
            propertyName: "Format",
            returnType: typeof(string),
            declaringType: typeof(CalendarPopup),
            defaultValue: "d",
            defaultBindingMode: BindingMode.OneWay);

        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        public static readonly BindableProperty HighlightColorProperty = BindableProperty.Create(
            propertyName: "HighlightColor",
            returnType: typeof(Color),
            declaringType: typeof(CalendarPopup),
            defaultValue: Color.Black,
            defaultBindingMode: BindingMode.OneWay);

        public Color HighlightColor
        {
            get { return (Color)GetValue(HighlightColorProperty); }
            set { SetValue(HighlightColorProperty, value); }
        }

        /// <summary>
        /// Working copy of the date being edited. For example, if Date is March 1 and the user
        /// moves to March 5 and then presses back, Date stays March 1.
        /// </summary>
        DateTime internalDate;
        public DateTime InternalDate
        {
            get
            {
                return internalDate;
            }
            set
            {
                internalDate = value;
                // Raises change notification so controls bound to InternalDate refresh when
                // OnAppearing resets it.
                OnPropertyChanged("InternalDate");
            }
        }
        #endregion
        #region Constructors
        public CalendarPopup()
        {
            InitializeComponent();
            // Bindings inside MainGrid resolve against this page's own properties.
            MainGrid.BindingContext = this;
        }
        #endregion
        #region Overrides
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resets the working copy on every appearance, so edits abandoned earlier are dropped.
            InternalDate = Date;
        }

        public bool Focus()
        {
            // Pushes this popup without animation onto the navigation stack of the application's
            // main page.
            Application.Current.MainPage.Navigation.PushPopupAsync(this, false);
            return base.Focus();
        }

        protected override bool OnBackButtonPressed()
        {
            Close();
            // Returning true marks the back press as handled, so only this popup closes.
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            Close();
            return base.OnBackgroundClicked();
        }
        #endregion
        #region Private methods
        private void Close()
        {
            Navigation.PopPopupAsync(false);
            OnClosing?.Invoke(this, EventArgs.Empty);
        }

        private void HandleDoneTapped(object sender, EventArgs e)
        {
            // Commits the edit before raising OnDoneTapped, so its handlers already see the new
            // Date.
            Date = InternalDate;
            OnDoneTapped?.Invoke(this, EventArgs.Empty);
            Close();
        }

        private void HandleClearTapped(object sender, EventArgs e)
        {
            // Date is left unchanged here; handlers of OnClearTapped decide what clearing means.
            OnClearTapped?.Invoke(this, EventArgs.Empty);
            Close();
        }
        #endregion
    }
}
