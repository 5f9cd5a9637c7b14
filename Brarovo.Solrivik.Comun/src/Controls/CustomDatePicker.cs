using Brarovo.Solrivik.Comun.Effects;
using Brarovo.Solrivik.Comun.Pages;
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Custom date picker that uses a calendar popup on Android
    /// </summary>
    public class CustomDatePicker : DatePicker
    {
        /// <summary>
        /// Identifies the CenterText property
        /// </summary>
        public static readonly BindableProperty CenterTextProperty = BindableProperty.Create("CenterText", typeof(bool), typeof(CustomDatePicker), false);

        /// <summary>
        /// Identified the HighlightColor property
        /// </summary>
        public static readonly BindableProperty HighlightColorProperty = BindableProperty.Create("HighlightColor", typeof(Color), typeof(CustomDatePicker), Color.Black);

        /// <summary>
        /// The calendar popup
        /// </summary>
        private readonly CalendarPopup calendarPopup;

        /// <summary>
        /// Indicates whether the text should be centered (UWP only)
        /// </summary>
        public bool CenterText
        {
            get { return (bool)GetValue(CenterTextProperty); }
            set { SetValue(CenterTextProperty, value); }
        }

        /// <summary>
        /// Highlight color passed to the calendar popup
        /// </summary>
        public Color HighlightColor
        {
            get { return (Color)GetValue(HighlightColorProperty); }
            set { SetValue(HighlightColorProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDatePicker"/> class.
        /// </summary>
        public CustomDatePicker()
        {
            // The borderless effect is applied on every platform; the popup below exists on
            // Android only.
            this.Effects.Add(new BorderlessEditorEffect());

            // On other platforms calendarPopup stays null, and every method below falls back to
            // the plain DatePicker behaviour.
            if (Device.RuntimePlatform == Device.Android)
            {
                calendarPopup = new CalendarPopup();
                calendarPopup.OnClearTapped += this.CalendarPopup_OnClearTapped;
                calendarPopup.OnDoneTapped += this.CalendarPopup_OnDoneTapped;
                calendarPopup.OnClosing += this.CalendarPopup_OnClosing;
            }
        }

        /// <summary>
        /// The handlers are detached here because the picker has no Dispose method.
        /// </summary>
        ~CustomDatePicker()
        {
            if(calendarPopup is null)
            {
                return;
            }

            calendarPopup.OnClearTapped -= this.CalendarPopup_OnClearTapped;
            calendarPopup.OnDoneTapped -= this.CalendarPopup_OnDoneTapped;
            calendarPopup.OnClosing -= this.CalendarPopup_OnClosing;
        }

        /// <summary>
        /// Called when the binding context changes.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if(calendarPopup is null)
            {
                return;
            }

            // Each binding uses this picker as its source, so the popup mirrors the picker's own
            // properties whatever the binding context is. The bindings are set again on every
            // context change.
            calendarPopup.SetBinding(CalendarPopup.MinimumDateProperty, new Binding("MinimumDate", BindingMode.Default, null, null, null, this));
            calendarPopup.SetBinding(CalendarPopup.MaximumDateProperty, new Binding("MaximumDate", BindingMode.Default, null, null, null, this));
            // Date is two-way so a date chosen in the popup is written back to the picker.
            calendarPopup.SetBinding(CalendarPopup.DateProperty, new Binding("Date", BindingMode.TwoWay, null, null, null, this));
            calendarPopup.SetBinding(CalendarPopup.FormatProperty, new Binding("Format", BindingMode.Default, null, null, null, this));
            calendarPopup.SetBinding(CalendarPopup.HighlightColorProperty, new Binding("HighlightColor", BindingMode.Default, null, null, null, this));
        }

        /// <summary>
        /// Focus control
        /// </summary>
        /// <returns></returns>
        public new bool Focus()
        {
            // Without a popup (non-Android), the normal native focus is used.
            if (this.calendarPopup is null)
            {
                return base.Focus();
            }

            // The dialog flag is set before the popup opens; the Closing handler resets it.
            if (this is NullableDatePicker control)
                control.IsDialogShowing = true;

            // The popup takes focus instead of the native picker dialog.
            return calendarPopup.Focus();
        }

        /// <summary>
        /// Handler for the DoneTapped event of the popup
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Args</param>
        private void CalendarPopup_OnDoneTapped(object sender, EventArgs e)
        {
            // Only a NullableDatePicker receives the confirmed date; for a plain picker, Done
            // changes nothing beyond the two-way Date binding.
            if (this is NullableDatePicker control)
                control.NullableDate = calendarPopup.Date;
        }

        /// <summary>
        /// Handler for the ClearTapped event of the popup
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Args</param>
        private void CalendarPopup_OnClearTapped(object sender, EventArgs e)
        {
            // Clear sets NullableDate to null, which a plain DatePicker cannot represent.
            if (this is NullableDatePicker control)
                control.NullableDate = null;
        }

        /// <summary>
        /// Handler for the Closing event of the popup
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Args</param>
        private void CalendarPopup_OnClosing(object sender, EventArgs e)
        {
            // Closing always resets the flag, whether the popup was dismissed by Done, Clear or
            // otherwise.
            if (this is NullableDatePicker control)
                control.IsDialogShowing = false;
        }
    }
}
