using CarouselView.FormsPlugin.Abstractions;
using DLToolkit.Forms.Controls;
using System;
using System.Collections;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Grid that builds one view per item of ItemsSource from ItemTemplate and places the views row
    /// by row across ColumnCount equal-width columns. Changing any of the three bindable properties
    /// rebuilds every child from scratch.
    /// </summary>
    public class RepeaterView : Grid
    {
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, propertyChanged: ItemTemplateChanged);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null, propertyChanged: ItemsSourceChanged);

        public static readonly BindableProperty ColumnCountProperty =
            BindableProperty.Create(nameof(ColumnCount), typeof(int), typeof(RepeaterView), 1, propertyChanged: ColumnCountChanged);

        public int ColumnCount
        {
            get { return (int)GetValue(ColumnCountProperty); }
            set { SetValue(ColumnCountProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private static void ItemTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RepeaterView view = (RepeaterView)bindable;
            view.UpdateChildren();
        }

        private static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RepeaterView view = (RepeaterView)bindable;
            view.UpdateChildren();
        }

        private static void ColumnCountChanged(BindableObject bindable, object oldValue, object newValue)
        {
            RepeaterView view = (RepeaterView)bindable;
            view.UpdateChildren();
        }

        /// <summary>
        /// Rebuilds the whole layout. The clears come first, so old rows, columns and children are
        /// dropped even when the method returns early.
        /// </summary>
        private void UpdateChildren()
        {
            // With no items, no template or a column count below 1, the grid is left empty.
            this.Children.Clear();
            this.RowDefinitions.Clear();
            this.ColumnDefinitions.Clear();
            if (ItemsSource == null)
                return;

            if (ItemTemplate == null || ColumnCount <= 0)
                return;

            Children.Clear();
            this.Children.Clear();
            this.RowDefinitions.Clear();
            this.ColumnDefinitions.Clear();

            //calcular numero de filas
            var count = (int)Math.Ceiling((double)ItemsSource.GetCount() / (double)ColumnCount);
            for (int i = 0; i < ColumnCount; i++)
            {
                // Star widths split the available width evenly between the columns.
                this.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            }
            for (int i = 0; i < count; i++)
            {
                // Auto heights let each row take the height of its tallest view.
                this.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            }

            int currCol = 0;
            int currRow = 0;

            // Items fill columns left to right, then wrap to the next row. With 3 columns, the
            // fourth item lands at row 1, column 0.
            foreach (var item in ItemsSource)
            {
                var view = CreateView(item);
                Grid.SetRow(view, currRow);
                Grid.SetColumn(view, currCol);

                Children.Add(view);

                //...siguiente X
                currCol++;
                if (currCol >= ColumnCount)
                {
                    currCol = 0;
                    currRow++;
                }
            }
        }

        private View CreateView(object bindingContext)
        {
            // Whatever the template creates is cast to View, so the template's content must be a
            // View or the cast throws.
            var view = (View)CreateContent(ItemTemplate, bindingContext, this);

            if (view != null)
                view.BindingContext = bindingContext;

            return view;
        }

        private object CreateContent(DataTemplate template, object item, BindableObject container)
        {
            // A DataTemplateSelector is resolved to a concrete template for the item before
            // content is created.
            if (template is DataTemplateSelector ts)
                template = ts.SelectTemplate(item, container);
            if (template is FlowTemplateSelector ft)
                template = ft.SelectTemplate(item, 0, container);

            // If no template is resolved, this returns null, and CreateView then returns null as
            // well.
            return template?.CreateContent();
        }
    }
}
