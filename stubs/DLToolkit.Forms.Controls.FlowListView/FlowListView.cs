// Stand-in for the DLToolkit.Forms.Controls.FlowListView package (not served here): FlowListView as a Xamarin.Forms ListView whose rows hold FlowColumnCount items each.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    // The ListView's ItemsSource holds the rows; each row is shown by a ViewCell whose View is a
    // Grid with one column view per item (BindingContext = the item). Tapping a column view's
    // TapGestureRecognizer taps the item.
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(
            nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).OnFlowItemsSourceChanged(o as IList, n as IList));

        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(
            nameof(FlowColumnCount), typeof(int?), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).RebuildRows());

        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(
            nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).RebuildRows());

        public static readonly BindableProperty FlowItemTappedCommandProperty = BindableProperty.Create(
            nameof(FlowItemTappedCommand), typeof(ICommand), typeof(FlowListView), null);

        public static readonly BindableProperty FlowItemAppearingCommandProperty = BindableProperty.Create(
            nameof(FlowItemAppearingCommand), typeof(ICommand), typeof(FlowListView), null);

        public static readonly BindableProperty FlowLastTappedItemProperty = BindableProperty.Create(
            nameof(FlowLastTappedItem), typeof(object), typeof(FlowListView), null, BindingMode.TwoWay);

        public static readonly BindableProperty FlowRowBackgroundColorProperty = BindableProperty.Create(
            nameof(FlowRowBackgroundColor), typeof(Color), typeof(FlowListView), Color.Transparent,
            propertyChanged: (b, o, n) => ((FlowListView)b).RebuildRows());

        public static readonly BindableProperty FlowEmptyTemplateProperty = BindableProperty.Create(
            nameof(FlowEmptyTemplate), typeof(DataTemplate), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).RebuildRows());

        private readonly ObservableCollection<FlowRow> rows = new ObservableCollection<FlowRow>();

        public FlowListView()
        {
            ItemsSource = rows;
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
            ItemAppearing += OnRowAppearing;
        }

        public event System.EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public event System.EventHandler<ItemVisibilityEventArgs> FlowItemAppearing;

        public IList FlowItemsSource
        {
            get { return (IList)GetValue(FlowItemsSourceProperty); }
            set { SetValue(FlowItemsSourceProperty, value); }
        }

        // Null counts as one column.
        public int? FlowColumnCount
        {
            get { return (int?)GetValue(FlowColumnCountProperty); }
            set { SetValue(FlowColumnCountProperty, value); }
        }

        // A DataTemplate, a DataTemplateSelector or a FlowTemplateSelector.
        public DataTemplate FlowColumnTemplate
        {
            get { return (DataTemplate)GetValue(FlowColumnTemplateProperty); }
            set { SetValue(FlowColumnTemplateProperty, value); }
        }

        public ICommand FlowItemTappedCommand
        {
            get { return (ICommand)GetValue(FlowItemTappedCommandProperty); }
            set { SetValue(FlowItemTappedCommandProperty, value); }
        }

        public ICommand FlowItemAppearingCommand
        {
            get { return (ICommand)GetValue(FlowItemAppearingCommandProperty); }
            set { SetValue(FlowItemAppearingCommandProperty, value); }
        }

        public object FlowLastTappedItem
        {
            get { return GetValue(FlowLastTappedItemProperty); }
            set { SetValue(FlowLastTappedItemProperty, value); }
        }

        public Color FlowRowBackgroundColor
        {
            get { return (Color)GetValue(FlowRowBackgroundColorProperty); }
            set { SetValue(FlowRowBackgroundColorProperty, value); }
        }

        // Shown as the only row while FlowItemsSource is null or empty.
        public DataTemplate FlowEmptyTemplate
        {
            get { return (DataTemplate)GetValue(FlowEmptyTemplateProperty); }
            set { SetValue(FlowEmptyTemplateProperty, value); }
        }

        // Scrolls to the row that holds item; does nothing if no row holds it.
        public void FlowScrollTo(object item, ScrollToPosition position, bool animated)
        {
            var row = rows.FirstOrDefault(r => r.Items.Contains(item));
            if (row != null)
            {
                ScrollTo(row, position, animated);
            }
        }

        private void OnFlowItemsSourceChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= OnFlowItemsCollectionChanged;
            }

            if (newItems is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += OnFlowItemsCollectionChanged;
            }

            UpdateRows(false);
        }

        private void OnFlowItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateRows(false);
        }

        private void RebuildRows()
        {
            UpdateRows(true);
        }

        // Brings the rows in line with FlowItemsSource. Rows whose items did not change are kept
        // (and so are their cells) unless rebuildAll is set.
        private void UpdateRows(bool rebuildAll)
        {
            var wanted = new List<FlowRow>();
            var items = FlowItemsSource;
            if (items == null || items.Count == 0)
            {
                if (FlowEmptyTemplate != null)
                {
                    wanted.Add(new FlowRow(new object[0], true));
                }
            }
            else
            {
                // Here a null or non-positive count gives one column; the library instead derives
                // the count from the list's width and FlowColumnMinWidth when FlowColumnCount is
                // null.
                int columns = FlowColumnCount.HasValue && FlowColumnCount.Value > 0 ? FlowColumnCount.Value : 1;
                var all = items.Cast<object>().ToList();
                for (int i = 0; i < all.Count; i += columns)
                {
                    wanted.Add(new FlowRow(all.Skip(i).Take(columns).ToArray(), false));
                }
            }

            if (rebuildAll)
            {
                rows.Clear();
            }

            // Same rows at the start and at the end stay; the rows between are replaced.
            int head = 0;
            while (head < rows.Count && head < wanted.Count && rows[head].SameAs(wanted[head]))
            {
                head++;
            }

            int tail = 0;
            while (tail < rows.Count - head && tail < wanted.Count - head
                && rows[rows.Count - 1 - tail].SameAs(wanted[wanted.Count - 1 - tail]))
            {
                tail++;
            }

            for (int i = rows.Count - tail - 1; i >= head; i--)
            {
                rows.RemoveAt(i);
            }

            for (int i = head; i < wanted.Count - tail; i++)
            {
                rows.Insert(i, wanted[i]);
            }
        }

        // Views for a row: one per item, from FlowColumnTemplate.
        internal View CreateColumnView(object item, int columnIndex)
        {
            var template = FlowColumnTemplate;
            if (template is FlowTemplateSelector flowSelector)
            {
                template = flowSelector.SelectTemplate(item, columnIndex, this);
            }
            else if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }

            var view = TakeView(template?.CreateContent());
            if (view == null)
            {
                return null;
            }

            view.BindingContext = item;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => OnColumnTapped(item);
            view.GestureRecognizers.Add(tap);
            return view;
        }

        internal View CreateEmptyView()
        {
            var view = TakeView(FlowEmptyTemplate?.CreateContent());
            if (view == null)
            {
                return null;
            }

            // The empty view sees the list's BindingContext unless it sets its own.
            var holder = new ContentView { Content = view };
            holder.SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: this));
            return holder;
        }

        // Template content may be a View or a ViewCell holding one.
        private static View TakeView(object content)
        {
            if (content is ViewCell cell)
            {
                var view = cell.View;
                cell.View = null;
                return view;
            }

            return content as View;
        }

        private void OnColumnTapped(object item)
        {
            FlowLastTappedItem = item;
            FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, IndexOfItem(item)));

            var command = FlowItemTappedCommand;
            if (command != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }

        // A row appears (ListView.SendCellAppearing): each of its items appears.
        private void OnRowAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (!(e.Item is FlowRow row))
            {
                return;
            }

            foreach (var item in row.Items)
            {
                FlowItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(item, IndexOfItem(item)));

                var command = FlowItemAppearingCommand;
                if (command != null && command.CanExecute(item))
                {
                    command.Execute(item);
                }
            }
        }

        private int IndexOfItem(object item)
        {
            return FlowItemsSource?.IndexOf(item) ?? -1;
        }
    }

    // One row of the list: up to FlowColumnCount items, or the empty-template row.
    internal sealed class FlowRow
    {
        public FlowRow(object[] items, bool isEmptyRow)
        {
            Items = items;
            IsEmptyRow = isEmptyRow;
        }

        public object[] Items { get; }

        public bool IsEmptyRow { get; }

        public bool SameAs(FlowRow other)
        {
            if (IsEmptyRow != other.IsEmptyRow || Items.Length != other.Items.Length)
            {
                return false;
            }

            // The same objects, not merely equal ones, so a row never shows a stale instance.
            for (int i = 0; i < Items.Length; i++)
            {
                var a = Items[i];
                var b = other.Items[i];
                if (!ReferenceEquals(a, b) && !(a != null && a.GetType().IsValueType && a.Equals(b)))
                {
                    return false;
                }
            }

            return true;
        }
    }

    // The cell of one row: a Grid with a column per item.
    internal sealed class FlowRowCell : ViewCell
    {
        private readonly FlowListView list;

        public FlowRowCell(FlowListView list)
        {
            this.list = list;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (!(BindingContext is FlowRow row))
            {
                View = null;
                return;
            }

            if (row.IsEmptyRow)
            {
                View = list.CreateEmptyView();
                return;
            }

            int columns = list.FlowColumnCount.HasValue && list.FlowColumnCount.Value > 0 ? list.FlowColumnCount.Value : 1;
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = list.FlowRowBackgroundColor
            };
            for (int i = 0; i < columns; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            for (int i = 0; i < row.Items.Length; i++)
            {
                var view = list.CreateColumnView(row.Items[i], i);
                if (view != null)
                {
                    Grid.SetColumn(view, i);
                    grid.Children.Add(view);
                }
            }

            View = grid;
        }
    }
}
