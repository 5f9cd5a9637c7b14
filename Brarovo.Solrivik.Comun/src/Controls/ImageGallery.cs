using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Horizontal strip of images. With an ItemTemplate it shows one view per item of ItemsSource;
    /// without one, the page adds the views to Children itself. SelectedIndex and SelectedItem
    /// follow each other.
    /// </summary>
    public class ImageGallery : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IList), typeof(ImageGallery), null,
            propertyChanged: (b, o, n) => ((ImageGallery)b).OnItemsSourceChanged(o as IList, n as IList));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(ImageGallery), null,
            propertyChanged: (b, o, n) => ((ImageGallery)b).BuildChildren());

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(ImageGallery), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ImageGallery)b).OnSelectedIndexChanged());

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(ImageGallery), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((ImageGallery)b).OnSelectedItemChanged());

        private readonly StackLayout imageStack;

        public ImageGallery()
        {
            Orientation = ScrollOrientation.Horizontal;
            imageStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            Content = imageStack;
        }

        public new IList<View> Children => imageStack.Children;

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        private void OnItemsSourceChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= OnItemsCollectionChanged;
            }

            if (newItems is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += OnItemsCollectionChanged;
            }

            BuildChildren();
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildChildren();
        }

        private void BuildChildren()
        {
            if (ItemTemplate == null)
            {
                return;
            }

            imageStack.Children.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            foreach (var item in ItemsSource)
            {
                var content = ItemTemplate.CreateContent();
                var view = content is ViewCell cell ? cell.View : content as View;
                if (view != null)
                {
                    view.BindingContext = item;
                    imageStack.Children.Add(view);
                }
            }
        }

        private void OnSelectedIndexChanged()
        {
            if (ItemsSource != null && SelectedIndex >= 0 && SelectedIndex < ItemsSource.Count)
            {
                SelectedItem = ItemsSource[SelectedIndex];
            }
        }

        private void OnSelectedItemChanged()
        {
            if (ItemsSource != null)
            {
                SelectedIndex = ItemsSource.IndexOf(SelectedItem);
            }
        }
    }
}
