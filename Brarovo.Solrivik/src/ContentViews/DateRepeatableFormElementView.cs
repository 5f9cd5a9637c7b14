/*
 * A form input that collects one or more dates: a DatePicker plus any number of added rows, each
 * holding a picker and a tap-to-remove icon. GetValues gathers the DatePicker's date and each
 * added row's date as "s"-formatted strings, skipping pickers with no date. Validate sets
 * hasBeenValidated and shows ErrorDescriptionLabel when it fails. After the first Validate call,
 * DateString changes on added pickers and row removals re-run it, so the label follows later
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using FFImageLoading.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class DateRepeatableFormElementView : Grid, IFormElementView
    {
        public static readonly BindableProperty DateRepetableFormElementProperty = BindableProperty.Create("DateRepetableFormElement", typeof(DateRepeatableFormElement), typeof(DateRepeatableFormElementView), null, BindingMode.OneWay, null, null, null, null, null);
        public DateRepeatableFormElement DateRepetableFormElement { get { return (DateRepeatableFormElement) GetValue(DateRepetableFormElementProperty); } set { SetValue(DateRepetableFormElementProperty, value); } }
        /// <summary>
        /// Stays false until Validate first runs, so an untouched form never shows the error label
        /// while the user edits it.
        /// </summary>
        private bool hasBeenValidated;

        public DateRepeatableFormElementView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Detaches the handler only from pickers still in MoreDatesStackLayout, since
        /// RemoveDatePickerView already detached removed ones.
        /// </summary>
        ~DateRepeatableFormElementView()
        {
            foreach (var stackLayout in GetDatePickersAdded())
                stackLayout.PropertyChanged -= OnDatePickerPropertyChanged;
        }

        private void AddDatePickerView()
        {
            // Each row's first child must be the picker, because GetDatePickersAdded reads
            // FirstOrDefault of every row.
            var newStackLayout = new StackLayout
            {
                Spacing = 10, Orientation = StackOrientation.Horizontal
            };

            var newDatePicker = new InetDatePicker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            newDatePicker.PropertyChanged += OnDatePickerPropertyChanged;

            var newDeleteButton = new ContentView
            {
                WidthRequest = 30,
                Content = new CachedImage
                {
                    DownsampleToViewSize = true,
                    Source = "ic_close.png",
                    HeightRequest = 16,
                    WidthRequest = 16,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                }
            };
            
            // The lambda captures this row and this picker, so each icon removes only its own row.
            newDeleteButton.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => RemoveDatePickerView(newStackLayout, newDatePicker))
            });

            newStackLayout.Children.Add(newDatePicker);
            newStackLayout.Children.Add(newDeleteButton);

            MoreDatesStackLayout.Children.Add(newStackLayout);
        }

        private void RemoveDatePickerView(StackLayout stackLayout, InetDatePicker datePicker)
        {
            MoreDatesStackLayout.Children.Remove(stackLayout);
            datePicker.PropertyChanged -= OnDatePickerPropertyChanged;

            // Removing a row can remove the only set date, so the validation result is refreshed
            // once validation has started.
            if(hasBeenValidated)
                Validate();
        }

        private void OnAddDateTapped(object sender, EventArgs e)
        {
            AddDatePickerView();
        }

        public IEnumerable<string> GetValues()
        {
            var return_value = new List<string>();

            // The "s" sortable format yields yyyy-MM-ddTHH:mm:ss with no time zone.
            if (DatePicker.Date != null)
                return_value.Add(DatePicker.Date.Value.ToString("s"));

            foreach (var stackLayout in GetDatePickersAdded())
                if (stackLayout.Date != null)
                    return_value.Add(stackLayout.Date.Value.ToString("s"));

            return return_value;
        }

        private IEnumerable<InetDatePicker> GetDatePickersAdded()
        {
            // Casts every child of MoreDatesStackLayout to StackLayout and its first child to
            // InetDatePicker, matching the rows built in AddDatePickerView.
            return MoreDatesStackLayout.Children.Cast<StackLayout>().Select(s => (InetDatePicker)s.Children.FirstOrDefault());
        }

        public bool Validate()
        {
            hasBeenValidated = true;
            var return_value = GetValues().IsNotNullOrEmpty();
            // The label is visible exactly when the check fails.
            ErrorDescriptionLabel.IsVisible = !return_value;

            return return_value;
        }

        private void OnDatePickerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to DateString trigger a check, and only after Validate has run once.
            if (e.PropertyName == InetDatePicker.DateStringProperty.PropertyName && hasBeenValidated)
                Validate();
        }
    }
}
