/*
 * Horizontal list control that holds an item source, an item template, an item size and appearing
 * commands as bindable properties. A caller reports each shown cell through SendCellAppearing,
 * which runs ItemAppearingCommand for the cell's bound item. If IsLastItem then matches that item
 * against ItemsSource and LastItemAppearingOffset, it also runs LastItemAppearingCommand. The item
 * list is read afresh on every check, so replacing ItemsSource takes effect from the next
 * appearing cell.
 */
using System.Collections;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class HorizontalListView : View
    {
        /// <summary>
        /// Declared as IEnumerable but read as IList. Any other sequence is accepted by SetValue and
        /// then copied into a list by the getter, including inside IsLastItem.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(HorizontalListView), null);
        public IList ItemsSource
        {
            // Returns null when unset. A sequence that is not a list is enumerated again on each
            // read and turned into a new List<object>, so the returned list is not the bound
            // object.
            get { return GetValue(ItemsSourceProperty) as IList ?? (GetValue(ItemsSourceProperty) as IEnumerable)?.Cast<object>().ToList(); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(HorizontalListView), null);
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public static readonly BindableProperty ItemHeightProperty = BindableProperty.Create("ItemHeight", typeof(int), typeof(HorizontalListView), default(int));
        public int ItemHeight
        {
            get { return (int)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public static readonly BindableProperty ItemWidthProperty = BindableProperty.Create("ItemWidth", typeof(int), typeof(HorizontalListView), default(int));
        public int ItemWidth
        {
            get { return (int)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public static BindableProperty ItemAppearingCommandProperty = BindableProperty.Create("ItemAppearingCommand", typeof(ICommand), typeof(HorizontalListView), default(ICommand));

        public ICommand ItemAppearingCommand
        {
            get { return (ICommand)GetValue(ItemAppearingCommandProperty); }
            set { SetValue(ItemAppearingCommandProperty, value); }
        }

        public static readonly BindableProperty LastItemAppearingCommandProperty = BindableProperty.Create("LastItemAppearingCommand", typeof(ICommand), typeof(HorizontalListView), default(ICommand));

        public ICommand LastItemAppearingCommand
        {
            get { return (ICommand)GetValue(LastItemAppearingCommandProperty); }
            set { SetValue(LastItemAppearingCommandProperty, value); }
        }

        /// <summary>
        /// A value of -1 selects the last item by reference. Any other value n picks the item at
        /// zero-based index Count - n - 1, so with 10 items n = 0 is index 9 and n = 2 is index 7.
        /// </summary>
        public static readonly BindableProperty LastItemAppearingOffsetProperty = BindableProperty.Create("LastItemAppearingOffset", typeof(int), typeof(HorizontalListView), -1);

        public int LastItemAppearingOffset
        {
            get { return (int)GetValue(LastItemAppearingOffsetProperty); }
            set { SetValue(LastItemAppearingOffsetProperty, value); }
        }

        public void SendCellAppearing(Cell cell)
        {
            // The cell's BindingContext is the item, so a null cell or an unbound cell raises
            // nothing.
            object last = cell?.BindingContext;
            if (last == null)
            {
                return;
            }

            if (ItemAppearingCommand != null && ItemAppearingCommand.CanExecute(last))
            {
                ItemAppearingCommand.Execute(last);
            }

            // This is checked after ItemAppearingCommand, so the matching item triggers both
            // commands, in that order.
            if (IsLastItem(last) && LastItemAppearingCommand != null && LastItemAppearingCommand.CanExecute(last))
            {
                LastItemAppearingCommand.Execute(last);
            }
        }

        /// <summary>
        /// It will return true if the value passed is the last item or inside the bounds specified by the HorizontalListView.LastItemAppearingOffset property
        /// See HorizontalListView.LastItemAppearingOffset for information regarding behavior
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsLastItem(object value)
        {
            if (ItemsSource == null || ItemsSource.Count == 0)
            {
                return false;
            }

            // With -1 the match uses reference equality through object ==, so an equal but
            // distinct instance, or a boxed value type, never matches. Otherwise IndexOf uses
            // Equals and finds the first occurrence, so a duplicated item is judged by its first
            // position.
            return LastItemAppearingOffset == -1
                ? ItemsSource.Cast<object>().LastOrDefault() == value
                : ItemsSource.Count - LastItemAppearingOffset == ItemsSource.IndexOf(value) + 1;
        }
    }
}
