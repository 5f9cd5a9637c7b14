/*
 * A header strip that scrolls sideways and keeps one section selected at a time. A tap moves the
 * IsSelected flag from the previously selected item to the tapped one and then runs
 * SectionChangedCommand. Scrolling writes the horizontal offset to the bound ZHHeaderItem, and
 * ScrollTo moves the strip to a given offset.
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
    public partial class ZHHeaderView : Grid
    {
        public static readonly BindableProperty ZHHeaderItemProperty = BindableProperty.Create(nameof(ZHHeaderItem), typeof(ZHHeaderItem), typeof(ZHHeaderView));

        public ZHHeaderItem ZHHeaderItem
        {
            get => (ZHHeaderItem)GetValue(ZHHeaderItemProperty);
            set => SetValue(ZHHeaderItemProperty, value);
        }

        public static readonly BindableProperty SectionChangedCommandProperty = BindableProperty.Create(nameof(SectionChangedCommand), typeof(ICommand), typeof(ZHHeaderView));

        public ICommand SectionChangedCommand
        {
            get => (ICommand)GetValue(SectionChangedCommandProperty);
            set => SetValue(SectionChangedCommandProperty, value);
        }

        public ZHHeaderView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the current horizontal offset on the bound item; with no item bound, the offset is
        /// not stored.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            if(ZHHeaderItem != null)
                ZHHeaderItem.CurrentScrollX = e.ScrollX;
        }

        /// <summary>
        /// Posted to the main thread and done without animation, so it can be called from any
        /// thread; the vertical offset is always 0.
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

            if (!(view.BindingContext is ZHSectionItem selectedItem))
                return;

            // ItemsSource must be an IEnumerable<ZHSectionItem>; any other source makes taps do
            // nothing.
            var source = SectionsBindableStackLayout.ItemsSource as IEnumerable<ZHSectionItem>;
            if(source == null)
                return;

            // Only the first item marked as selected is found and cleared. Tapping the section
            // that is already selected ends here and does not run the command again.
            var current = source.FirstOrDefault(s => s.IsSelected);
            if (current == selectedItem)
                return;

            if(current != null)
                current.IsSelected = false;

            selectedItem.IsSelected = true;

            // The command runs after the flags have changed, and only when it is bound and
            // CanExecute allows it for the new item.
            if(SectionChangedCommand != null && SectionChangedCommand.CanExecute(selectedItem))
                SectionChangedCommand.Execute(selectedItem);
        }
    }
}
