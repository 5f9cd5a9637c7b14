/*
 * Shows a horizontally scrolling row of section items and keeps one of them selected. Each scroll
 * writes the horizontal offset into the bound LocalsHeaderItem, and ScrollTo moves the scroll view
 * back to a given offset. Tapping a section unselects the previous one, selects the tapped one and
 * passes it to SectionChangedCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class LocalsHeaderView : Grid
    {
        #region Bindable Properties

        /// <summary>
        /// Two-way binding, so a header item set from code can flow back to the bound source.
        /// </summary>
        public static readonly BindableProperty LocalsHeaderItemProperty =
            BindableProperty.Create(nameof(LocalsHeaderItem),
            typeof(LocalsHeaderItem),
            typeof(LocalsHeaderView), null, BindingMode.TwoWay);

        public LocalsHeaderItem LocalsHeaderItem
        {
            get => (LocalsHeaderItem)GetValue(LocalsHeaderItemProperty);
            set => SetValue(LocalsHeaderItemProperty, value);
        }

        public static readonly BindableProperty SectionChangedCommandProperty =
            BindableProperty.Create(nameof(SectionChangedCommand),
            typeof(ICommand),
            typeof(LocalsHeaderView), null, BindingMode.TwoWay);

        public ICommand SectionChangedCommand
        {
            get => (ICommand)GetValue(SectionChangedCommandProperty);
            set => SetValue(SectionChangedCommandProperty, value);
        }
        #endregion

        public LocalsHeaderView()
        {
            InitializeComponent();
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            // Scroll events can arrive before any header item is bound, so the null check keeps
            // them from throwing.
            if (LocalsHeaderItem != null)
            {
                LocalsHeaderItem.CurrentScrollX = e.ScrollX;
            }
        }

        public void ScrollTo(double scrollX)
        {
            // ScrollToAsync runs on the UI thread, so queuing it there lets callers on any thread
            // use ScrollTo. The vertical offset stays 0 and the jump is not animated.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await HorizontalScrollView.ScrollToAsync(scrollX, 0, false);
            });
        }

        private void OnSectionTapped(object sender, EventArgs e)
        {
            if (sender is Xamarin.Forms.View section)
            {
                if (section.BindingContext is LocalsSectionItem item)
                {
                    if (SectionsBindableStackLayout.ItemsSource is IEnumerable<LocalsSectionItem> items)
                    {
                        var selectedItem = items.FirstOrDefault(s => s.IsSelected);
                        // Tapping the section that is already selected changes nothing and does
                        // not run the command.
                        if (selectedItem != item)
                        {
                            // Null when nothing is selected yet, for example on the first tap.
                            if (selectedItem != null)
                            {
                                selectedItem.IsSelected = false;
                            }

                            item.IsSelected = true;

                            // The command is optional and runs only if CanExecute accepts the
                            // tapped item. The selection changes even when it does not run.
                            if (SectionChangedCommand != null && SectionChangedCommand.CanExecute(item))
                            {
                                SectionChangedCommand.Execute(item);
                            }
                        }
                    }
                }
            }
        }
    }
}
