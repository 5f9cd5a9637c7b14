/*
 * Keeps a list of choices and a chosen subset, and edits that subset on a separate page. A tap
 * marks the field focused, builds a SelectMultipleBasePage from PickerItems with the current
 * choices checked, and pushes it. When that page disappears after an accept, a new SelectedItems
 * collection replaces the old one. Its change callback rewrites the label and reports the old and
 * new text through OnValueChanged. A back press leaves the choice as it was, and both ways end by
 * unfocusing the field.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Tablon.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    /// <summary>
    /// Field that takes several of its PickerItems. A tap opens a SelectMultipleBasePage; when the
    /// choice is accepted there, SelectedItems takes the chosen items.
    /// </summary>
    public partial class TBPickerMultiple : TBAbstractInput
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TBPickerMultiple), "", BindingMode.OneWay);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly BindableProperty PickerItemsProperty = BindableProperty.Create(nameof(PickerItems), typeof(IList), typeof(TBPickerMultiple), null, BindingMode.OneWay);

        public IList PickerItems
        {
            get { return (IList)GetValue(PickerItemsProperty); }
            set { SetValue(PickerItemsProperty, value); }
        }

        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(ObservableCollection<TBPickerItem>), typeof(TBPickerMultiple), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TBPickerMultiple)bindable).UpdateSelectedItemsText());

        public ObservableCollection<TBPickerItem> SelectedItems
        {
            get { return (ObservableCollection<TBPickerItem>)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public static readonly BindableProperty RequiredProperty = BindableProperty.Create(nameof(Required), typeof(bool), typeof(TBPickerMultiple), false, BindingMode.OneWay);

        public override bool Required
        {
            get { return (bool)GetValue(RequiredProperty); }
            set { SetValue(RequiredProperty, value); }
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(TBPickerMultiple), "", BindingMode.OneWay);

        public override string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        /// <summary>
        /// Starts true so no error shows before validation runs.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(TBPickerMultiple), true, BindingMode.TwoWay);

        public override bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public TBPickerMultiple()
        {
            InitializeComponent();

            // Set after InitializeComponent because the change callback writes to
            // SelectedItemsText. The empty collection keeps GetValue and the id match in the tap
            // handler off null and starts the label empty.
            SelectedItems = new ObservableCollection<TBPickerItem>();

            TapGestureRecognizer.Tapped += async (sender, e) =>
            {
                OnViewFocused(null);

                // A null PickerItems gives null here, which the page turns into an empty list. Any
                // element that is not a TBPickerItem makes Cast throw.
                var items = PickerItems?.Cast<TBPickerItem>().ToList();
                // The selection may hold other objects with the same ids, so it is matched
                // against the list by id.
                var selected = items?.Where(x => SelectedItems.Any(s => s.Id == x.Id));
                // The page checks rows with Contains, which compares TBPickerItem objects by
                // reference. Passing the list's own objects matched by id lets, for example, a
                // stored copy with Id "3" still check the row with Id "3".
                var selectPage = SelectMultipleBasePage<TBPickerItem>.CreateInstance(Title, items, selected, x => x.Title);
                selectPage.Disappearing += (s, args) =>
                {
                    // Acept is cleared after it is read, so a later Disappearing of this same page
                    // does not apply the choice a second time.
                    if (selectPage.Acept)
                    {
                        selectPage.Acept = false;
                        // A new collection is assigned instead of editing the old one. Otherwise
                        // SetValue would see no change and the label would not be updated.
                        SelectedItems = new ObservableCollection<TBPickerItem>(selectPage.SelectedItems);
                    }
                    // Runs whether the user accepted or went back.
                    OnViewUnFocused(null);
                };
                await Navigation.PushAsync(selectPage);
            };

            // Only the inner grid binds to this control, so the ContentView keeps the
            // BindingContext it inherits.
            MainLayout.BindingContext = this;
        }

        private void UpdateSelectedItemsText()
        {
            // The old text is taken before it is overwritten so OnValueChanged gets both values.
            var oldText = SelectedItemsText.Text;
            SelectedItemsText.Text = GetValue();
            OnValueChanged(oldText, SelectedItemsText.Text);
        }

        /// <summary>
        /// The titles of the chosen items, separated by commas; empty while none is chosen.
        /// </summary>
        public override string GetValue()
        {
            // Items titled "Red" and "Blue" give "Red, Blue". An empty selection gives an empty
            // string.
            return SelectedItems == null ? string.Empty : string.Join(", ", SelectedItems.Select(x => x.Title));
        }

        public override Border GetBorder()
        {
            return BorderLayout;
        }
    }
}
