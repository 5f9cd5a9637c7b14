/*
 * A Xamarin.Forms grid that serves as a horizontally scrolling section header, bound to an
 * SAHeaderItem and a section-change command. When the user scrolls, the offset is written into the
 * bound item, and ScrollTo moves the scroll view to a given offset on the main thread. Tapping a
 * section clears the first selected section in the layout's items, selects the tapped one and then
 * runs the command with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SAHeaderView : Grid
    {
        public static readonly BindableProperty SAHeaderItemProperty = BindableProperty.Create(nameof(SAHeaderItem), typeof(SAHeaderItem), typeof(SAHeaderView));

        public SAHeaderItem SAHeaderItem
        {
            get => (SAHeaderItem)GetValue(SAHeaderItemProperty);
            set => SetValue(SAHeaderItemProperty, value);
        }

        public static readonly BindableProperty SectionChangedCommandProperty = BindableProperty.Create(nameof(SectionChangedCommand), typeof(ICommand), typeof(SAHeaderView));

        public ICommand SectionChangedCommand
        {
            get => (ICommand)GetValue(SectionChangedCommandProperty);
            set => SetValue(SectionChangedCommandProperty, value);
        }

        public SAHeaderView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the bound item's CurrentScrollX in step with the scroll view, and does nothing
        /// while no item is bound.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            if(SAHeaderItem != null)
                SAHeaderItem.CurrentScrollX = e.ScrollX;
        }

        /// <summary>
        /// Runs on the main thread because ScrollToAsync acts on the native view; passing false
        /// skips the animation.
        /// </summary>
        public void ScrollTo(double scrollX)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await HorizontalScrollView.ScrollToAsync(scrollX, 0, false);
            });
        }

        private void OnSectionTapped(object sender, EventArgs e)
        {
            if (!(sender is View view))
                return;

            if (!(view.BindingContext is SASectionItem selectedItem))
                return;

            // If ItemsSource is not a sequence of SASectionItem, the tap is ignored.
            var source = SectionsBindableStackLayout.ItemsSource as IEnumerable<SASectionItem>;
            if(source == null)
                return;

            var current = source.FirstOrDefault(s => s.IsSelected);
            // Tapping the section that is already selected returns early, so the command does not
            // fire again.
            if (current == selectedItem)
                return;

            if(current != null)
                current.IsSelected = false;

            selectedItem.IsSelected = true;

            // The command runs only after the selection flags are updated, and only if CanExecute
            // allows it.
            if(SectionChangedCommand != null && SectionChangedCommand.CanExecute(selectedItem))
                SectionChangedCommand.Execute(selectedItem);
        }
    }
}
