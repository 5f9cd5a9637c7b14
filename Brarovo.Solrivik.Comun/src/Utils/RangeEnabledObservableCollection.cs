/*
 * An ObservableCollection that can add many items with one notification and that turns a property
 * change on any item into a Replace notification. The constructors subscribe the collection to its
 * own CollectionChanged event. That handler attaches to PropertyChanged on items that arrive and
 * detaches from items that leave. ClearItems and AddRange attach or detach by hand where a Reset
 * notification carries no item lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Soporte para colecciones OSC con rango de elementos
    /// </summary>
    public class RangeEnabledObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// It attaches to every new item that implements INotifyPropertyChanged and detaches from
        /// every old one. Items that do not implement it are skipped.
        /// </summary>
        private void FullObservableCollectionCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                {
                    foreach (Object item in e.NewItems)
                    {
                        INotifyPropertyChanged currentItem = item as INotifyPropertyChanged;
                        if (currentItem != null)
                        {
                            currentItem.PropertyChanged += ItemPropertyChanged;
                        }

                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (object item in e.OldItems)
                {
                    INotifyPropertyChanged currentItem = item as INotifyPropertyChanged;
                    if (currentItem != null)
                    {
                        currentItem.PropertyChanged -= ItemPropertyChanged;
                    }
                }
            }
        }

        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The same item is reported as both old and new at the index IndexOf returns. When
            // this Replace passes back through the handler, the item is attached and then detached
            // again, so it keeps a single subscription.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, sender, sender, this.IndexOf((T)sender)));
        }

        /// <summary>
        /// Items are detached here because the base class reports a clear as Reset, which has no
        /// OldItems for the handler to detach.
        /// </summary>
        protected override void ClearItems()
        {
            // This throws if a CollectionChanged listener tries to change the collection while an
            // event is being raised.
            CheckReentrancy();
            foreach (T item in Items)
            {
                INotifyPropertyChanged currentItem = item as INotifyPropertyChanged;
                if (currentItem != null)
                {
                    currentItem.PropertyChanged -= ItemPropertyChanged;
                }
            }
            base.ClearItems();
        }

        #region Methods

        public RangeEnabledObservableCollection() :
            base()
        {
            CollectionChanged += FullObservableCollectionCollectionChanged;
        }

        public RangeEnabledObservableCollection(IEnumerable<T> list)
            : base(list)
        {
            CollectionChanged += FullObservableCollectionCollectionChanged;
        }

        public void AddRange(IEnumerable<T> items)
        {
            // The count before adding is the start index of the new block. For example, with 3
            // items present, adding 2 gives an Add event at index 3.
            var index = Items.Count;
            CheckReentrancy();
            // Copying the input enumerates it only once and gives an IList to pass in the event.
            var newItems = new List<T>(items);

            foreach (var item in newItems)
            {
                Items.Add(item);
            }
            // If the collection was empty before, one Reset is raised. Reset carries no NewItems,
            // so the items are attached here by hand.
            if (index == 0)
            {
                foreach (var item in newItems)
                {
                    INotifyPropertyChanged currentItem = item as INotifyPropertyChanged;
                    if (currentItem != null)
                    {
                        currentItem.PropertyChanged += ItemPropertyChanged;
                    }
                }
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            else
            {
                // The Add event's NewItems list lets the handler attach each added item.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)newItems, index));
            }
        }

        public void Set(int index, T item)
        {
            CheckReentrancy();
            var oldItem = this[index];
            // SetItem raises its own Replace event, which detaches the old item and attaches the
            // new one, and then a Reset follows.
            SetItem(index, item);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Reset()
        {
            // Raises Reset with no change to the contents, so listeners read the whole collection
            // again.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #endregion
    }
}
