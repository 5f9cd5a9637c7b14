/*
 * A two-tab segmented control that shows one of two underline boxes and a localized label per tab,
 * with an optional count in parentheses, and reports tab changes through a bindable command.
 * Colors are held as resource keys and applied as dynamic resources when the control gets a
 * parent, which also resets selection to the first tab. Attaching to a parent and tapping either
 * tab button run the same sequence: toggle the underline, set SelectedTabIndex, then call
 * OnTapTapped. OnTapTapped runs the command only when the index differs from the last one it saw.
 * Count changes rebuild the label text and bind it again through an upper-case converter.
 */
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSSegment : Grid
    {
        #region Properties

        /// <summary>
        /// The two color properties hold resource keys, not colors. They have no change callbacks
        /// and are read only in OnParentSet, so a key set after the parent is attached is not
        /// applied.
        /// </summary>
        public static readonly BindableProperty PrimaryKeyColorProperty;
        public static readonly BindableProperty SecondaryKeyColorProperty;
        public static readonly BindableProperty Tab1CountProperty;
        public static readonly BindableProperty Tab2CountProperty;
        public static readonly BindableProperty SelectedTabIndexProperty;
        public static readonly BindableProperty TabIndexChangedCommandProperty;

        #endregion

        #region Accessors

        public string PrimaryKeyColor
        {
            get { return (string)GetValue(PrimaryKeyColorProperty); }
            set { SetValue(PrimaryKeyColorProperty, value); }
        }

        public string SecondaryKeyColor
        {
            get { return (string)GetValue(SecondaryKeyColorProperty); }
            set { SetValue(SecondaryKeyColorProperty, value); }
        }

        /// <summary>
        /// The stored value is an int, but this accessor is a string. The setter stores 0 for any
        /// text that is not an integer, so "abc" gives 0, and the getter formats the int back to
        /// text.
        /// </summary>
        public string Tab1Count
        {
            get { return ((int)GetValue(Tab1CountProperty)).ToString(); }
            set { SetValue(Tab1CountProperty, int.TryParse(value, out var count) ? count : 0); }
        }

        public string Tab2Count
        {
            get { return ((int)GetValue(Tab2CountProperty)).ToString(); }
            set { SetValue(Tab2CountProperty, int.TryParse(value, out var count) ? count : 0); }
        }

        public int SelectedTabIndex
        {
            get { return (int)GetValue(SelectedTabIndexProperty); }
            set { SetValue(SelectedTabIndexProperty, value); }
        }

        public ICommand TabIndexChangedCommand
        {
            get { return (ICommand)GetValue(TabIndexChangedCommandProperty); }
            set { SetValue(TabIndexChangedCommandProperty, value); }
        }

        #endregion

        #region Atributtes

        /// <summary>
        /// -1 matches neither tab index. The first OnTapTapped call, made from OnParentSet with
        /// index 0, therefore counts as a change and can run the command.
        /// </summary>
        private int lastSelectedTabIndex = -1;

        #endregion

        #region Builders

        static WSSegment()
        {
            PrimaryKeyColorProperty = BindableProperty.Create(nameof(PrimaryKeyColor), typeof(string), typeof(WSSegment), null, BindingMode.OneWay);
            SecondaryKeyColorProperty = BindableProperty.Create(nameof(SecondaryKeyColor), typeof(string), typeof(WSSegment), null, BindingMode.OneWay);
            // Only the count properties have change callbacks, so only they update the labels as
            // soon as their values change.
            Tab1CountProperty = BindableProperty.Create(nameof(Tab1Count), typeof(int), typeof(WSSegment), 0, BindingMode.OneWay, null, OnEventTab1CountChanged);
            Tab2CountProperty = BindableProperty.Create(nameof(Tab2Count), typeof(int), typeof(WSSegment), 0, BindingMode.OneWay, null, OnEventTab2CountChanged);
            SelectedTabIndexProperty = BindableProperty.Create(nameof(SelectedTabIndex), typeof(int), typeof(WSSegment), 0, BindingMode.OneWay);
            TabIndexChangedCommandProperty = BindableProperty.Create(nameof(TabIndexChangedCommand), typeof(ICommand), typeof(WSSegment), null, BindingMode.OneWay);
        }

        public WSSegment()
        {
            InitializeComponent();

            // Bindings inside MainLayout resolve against this control's own properties.
            MainLayout.BindingContext = this;
        }

        #endregion

        #region Events

        protected override void OnParentSet()
        {
            base.OnParentSet();

            Tab1ButtonView.SetDynamicResource(BackgroundColorProperty, PrimaryKeyColor);
            Tab1BoxView.SetDynamicResource(BackgroundColorProperty, SecondaryKeyColor);
            Tab2ButtonView.SetDynamicResource(BackgroundColorProperty, PrimaryKeyColor);
            Tab2BoxView.SetDynamicResource(BackgroundColorProperty, SecondaryKeyColor);
            Tab1LabelView.Text = Comun.Localization.TextResources.weshare_next_trips_tab_published;
            Tab2LabelView.Text = Comun.Localization.TextResources.weshare_next_trips_tab_requested;
            SetBindingConverters(Tab1LabelView);
            SetBindingConverters(Tab2LabelView);
            // The index is set before OnTapTapped so that the command receives the new value.
            SelectTab1();
            SelectedTabIndex = 0;
            OnTapTapped();
        }

        private void Tab1Button_OnClicked(object sender, System.EventArgs e)
        {
            SelectTab1();
            SelectedTabIndex = 0;
            OnTapTapped();
        }

        private void Tab2Button_OnClicked(object sender, System.EventArgs e)
        {
            SelectTab2();
            SelectedTabIndex = 1;
            OnTapTapped();
        }

        private void SelectTab1()
        {
            Tab1BoxView.IsVisible = true;
            Tab2BoxView.IsVisible = false;
        }

        private void SelectTab2()
        {
            Tab1BoxView.IsVisible = false;
            Tab2BoxView.IsVisible = true;
        }

        private void OnTapTapped()
        {
            // A null command or a false CanExecute skips the call. lastSelectedTabIndex is updated
            // either way, so a refused change is not tried again. For example, with a last index
            // of 0, tapping tab 2 while CanExecute is false sets it to 1, and tapping tab 2 again
            // does nothing.
            if (lastSelectedTabIndex != SelectedTabIndex && TabIndexChangedCommand?.CanExecute(SelectedTabIndex) == true)
            {
                TabIndexChangedCommand.Execute(SelectedTabIndex);
            }

            lastSelectedTabIndex = SelectedTabIndex;
        }

        private static void OnEventTab1CountChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var weshareSegmentControl = (WSSegment)bindable;
            // The text is reset to the base label first, so the suffix replaces the previous count
            // instead of being appended after it.
            weshareSegmentControl.Tab1LabelView.Text = Comun.Localization.TextResources.weshare_next_trips_tab_published;
            // A count of 3 gives the suffix "(3)". A count of zero or less gives an empty suffix,
            // and Trim then removes the trailing space.
            newValue = (int)newValue > 0 ? $"({newValue})" : "";
            weshareSegmentControl.Tab1LabelView.Text = $"{weshareSegmentControl.Tab1LabelView.Text} {newValue}".Trim();
            SetBindingConverters(weshareSegmentControl.Tab1LabelView);
        }

        private static void OnEventTab2CountChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var weshareSegmentControl = (WSSegment)bindable;
            weshareSegmentControl.Tab2LabelView.Text = Comun.Localization.TextResources.weshare_next_trips_tab_requested;
            newValue = (int)newValue > 0 ? $"({newValue})" : "";
            weshareSegmentControl.Tab2LabelView.Text = $"{weshareSegmentControl.Tab2LabelView.Text} {newValue}".Trim();
            SetBindingConverters(weshareSegmentControl.Tab2LabelView);
        }

        private static void SetBindingConverters(WeShareLabelBold label)
        {
            // The converter parameter is a snapshot of the label's current text. That is why each
            // count change rewrites Text before calling this method.
            var textBinding = new Binding { Converter = new UpperCaseConverter(), ConverterParameter = label.Text };
            label.SetBinding(Label.TextProperty, textBinding);
        }

        #endregion
    }
}
