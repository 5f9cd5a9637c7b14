/*
 * Wraps a Xamarin.Forms Picker as a form input: the chosen object is kept in the SelectedItem
 * bindable property, and a separate label shows it as text. A new non-null SelectedItem triggers
 * UpdateSelectedItemText, which reads the label text from the item and reports it through
 * OnValueChanged. Taps on the view move focus to the inner picker and raise the focus hooks. An
 * optional help icon opens an info popup. GetValue hands the displayed text back to the base input
 * logic.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Tablon.Behaviors;
using Brarovo.Solrivik.Tablon.Services;
using Brarovo.Solrivik.Comun.Localization;
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Services;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    public partial class TBPicker : TBAbstractInput
    {
        /// <summary>
        /// Public delegate field raised from the inner picker's SelectedIndexChanged, carrying this
        /// control as sender and its SelectedItem as argument.
        /// </summary>
        public EventHandler<object> SelectedItemChanged;

        public static readonly BindableProperty PickerItemsProperty = BindableProperty.Create(nameof(PickerItems), typeof(IList), typeof(TBPicker), null, BindingMode.OneWay);

        public IList PickerItems
        {
            get { return (IList)GetValue(PickerItemsProperty); }
            set { SetValue(PickerItemsProperty, value); }
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TBPicker), "", BindingMode.OneWay);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// The default is a placeholder item whose Id and Title are both the localized "select an
        /// option" text. It is never shown, because the label is filled only when the value changes.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(TBPicker),
            new TBPickerItem { Id = TextResources.tda_generic_select_an_option, Title = TextResources.tda_generic_select_an_option }, BindingMode.TwoWay, propertyChanged: OnSelectedItemPropertyChanged);

        /// <summary>
        /// A null new value is skipped, so the label keeps its previous text; any other value
        /// recomputes it.
        /// </summary>
        private static void OnSelectedItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null) ((TBPicker)bindable).UpdateSelectedItemText();
        }

        /// <summary>
        /// The new modifier hides an inherited member named SelectedItem, so callers holding a
        /// base-class reference reach that member instead of this one.
        /// </summary>
        public new Object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            // Null is ignored, so a cleared inner picker keeps the last selection. The label is
            // refreshed by the property-changed callback, including for a direct SetValue.
            set { if (value != null) { SetValue(SelectedItemProperty, value); } }
        }

        public string HelpTitle { get; set; }

        public string HelpDescription { get; set; }

        public static readonly BindableProperty ShowHelpProperty = BindableProperty.Create(nameof(ShowHelp), typeof(bool), typeof(TBPicker), false, BindingMode.OneWay);

        public bool ShowHelp
        {
            get { return (bool)GetValue(ShowHelpProperty); }
            set { SetValue(ShowHelpProperty, value); }
        }

        public static readonly BindableProperty RequiredProperty = BindableProperty.Create(nameof(Required), typeof(bool), typeof(TBPicker), false, BindingMode.OneWay);

        public override bool Required
        {
            get { return (bool)GetValue(RequiredProperty); }
            set { SetValue(RequiredProperty, value); }
        }

        /// <summary>
        /// One property name drives two things: the inner picker's row text, and the label text via
        /// reflection in UpdateSelectedItemText.
        /// </summary>
        public static readonly BindableProperty DisplayPropertyProperty = BindableProperty.Create(nameof(DisplayProperty), typeof(string), typeof(TBPicker), null, BindingMode.OneWay, propertyChanged: OnDisplayPropertyChanged);

        public string DisplayProperty
        {
            get { return (string)GetValue(DisplayPropertyProperty); }
            set { SetValue(DisplayPropertyProperty, value); }
        }

        /// <summary>
        /// Each change replaces the inner picker's ItemDisplayBinding with a binding on the new
        /// path, so the picker's rows show that property of each item.
        /// </summary>
        private static void OnDisplayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((Xamarin.Forms.Picker)((TBPicker)bindable).Picker).ItemDisplayBinding = new Xamarin.Forms.Binding((string)newValue);
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(TBPicker), "", BindingMode.OneWay);

        public override string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        /// <summary>
        /// Two-way, so validity set by the base input logic can flow back to a bound view model.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(TBPicker), true, BindingMode.TwoWay);

        public override bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Precondition: DisplayProperty, when set, must name a property that GetRuntimeProperty
        /// finds on the item's runtime type. For example, DisplayProperty "Title" and a
        /// TBPickerItem whose Title is "Madrid" give the label "Madrid". With no DisplayProperty,
        /// ToString is used. A property value of null leaves the label text null because of the ?.
        /// operator.
        /// </summary>
        private void UpdateSelectedItemText()
        {

            string textToShow = string.Empty;
            if (DisplayProperty != null)
            {
                textToShow = SelectedItem.GetType().GetRuntimeProperty(DisplayProperty).GetValue(SelectedItem)?.ToString();
            }
            else
            {
                textToShow = SelectedItem.ToString();
            }

            SelectedItemText.Text = textToShow;
            OnValueChanged("", textToShow);

        }



        public TBPicker()
        {
            InitializeComponent();

            // Raises SelectedItemChanged whenever the inner picker's index moves.
            Picker.SelectedIndexChanged += (sender, e) => OnSelectedIndexChanged(sender, e);

            // The focus call is queued on the main thread and runs later, while OnViewFocused runs
            // at once, before the picker actually takes focus.
            TapGestureRecognizer.Tapped += (sender, e) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Picker.Focus();
                });

                OnViewFocused(null);
            };

            // Losing focus on the inner picker reports the whole control as unfocused.
            Picker.Unfocused += (sender, e) => OnViewUnFocused(null);

            HelpTapGestureRecognizer.Tapped += (sender, e) =>
            {
                // The popup task is started and not awaited, so the tap handler returns at once.
                ShowHelpPopup().ConfigureAwait(false);
            };
            // Makes bindings on MainLayout and its children resolve against this control's
            // properties.
            MainLayout.BindingContext = this;
        }

        private async Task ShowHelpPopup()
        {
            await PopupUtils.ShowMessage(Navigation, HelpTitle, HelpDescription, Comun.Utils.TypePopupEnum.INFO);
        }
        /// <summary>
        /// Passes this control's SelectedItem, not a value read from the sender picker.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedItemChanged?.Invoke(this, SelectedItem);

        }

        /// <summary>
        /// Returns the displayed string, not the selected object, so validation sees the text
        /// produced by UpdateSelectedItemText.
        /// </summary>
        public override string GetValue()
        {

            return SelectedItemText.Text;
        }
        /// <summary>
        /// Exposes the layout's Border so the base input can act on the control's frame.
        /// </summary>
        public override Brarovo.Solrivik.Comun.Controls.Border GetBorder()
        {
            return BorderLayout;
        }
    }
}
