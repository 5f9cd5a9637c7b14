// Stand-in for the CarouselView.FormsPlugin package (not served here): CarouselViewControl as a Xamarin.Forms ContentView that shows the item at Position.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    // Content is the view of the current item: ItemTemplate's content with the item as its
    // BindingContext, or the item itself when it is a View and there is no template. Setting
    // Position is a swipe: it shows that item, then raises Scrolled (100), PositionSelected and
    // PositionSelectedCommand; so does its first layout (without Scrolled).
    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).ShowCurrentItem(true));

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(
            nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnPositionChanged());

        /// <summary>
        /// Only stored in this stub, which shows one item with no paging, so Horizontal and
        /// Vertical look the same; the plugin pages along this axis.
        /// </summary>
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(
            nameof(Orientation), typeof(CarouselViewOrientation), typeof(CarouselViewControl), CarouselViewOrientation.Horizontal);

        /// <summary>
        /// Only stored here; with one item in view at a time there is no gap between pages to
        /// apply, unlike the plugin, which spaces its pages by this amount.
        /// </summary>
        public static readonly BindableProperty InterPageSpacingProperty = BindableProperty.Create(
            nameof(InterPageSpacing), typeof(int), typeof(CarouselViewControl), 0);

        /// <summary>
        /// Only stored in this stub: no indicator dots are drawn, whereas the plugin shows page
        /// indicators when this is true.
        /// </summary>
        public static readonly BindableProperty ShowIndicatorsProperty = BindableProperty.Create(
            nameof(ShowIndicators), typeof(bool), typeof(CarouselViewControl), false);

        /// <summary>
        /// Only stored here, since this stub draws no indicators for the shape to apply to.
        /// </summary>
        public static readonly BindableProperty IndicatorsShapeProperty = BindableProperty.Create(
            nameof(IndicatorsShape), typeof(IndicatorsShape), typeof(CarouselViewControl), IndicatorsShape.Circle);

        /// <summary>
        /// Only stored in this stub, which draws no previous and next arrows, unlike the plugin
        /// when this is true; ArrowsTransparency is likewise unused here.
        /// </summary>
        public static readonly BindableProperty ShowArrowsProperty = BindableProperty.Create(
            nameof(ShowArrows), typeof(bool), typeof(CarouselViewControl), false);

        public static readonly BindableProperty ArrowsTransparencyProperty = BindableProperty.Create(
            nameof(ArrowsTransparency), typeof(float), typeof(CarouselViewControl), 1f);

        /// <summary>
        /// This stub has no swipe gesture at all, so the value changes nothing here; in the plugin,
        /// false stops the user from swiping.
        /// </summary>
        public static readonly BindableProperty IsSwipeEnabledProperty = BindableProperty.Create(
            nameof(IsSwipeEnabled), typeof(bool), typeof(CarouselViewControl), true);

        public static readonly BindableProperty PositionSelectedCommandProperty = BindableProperty.Create(
            nameof(PositionSelectedCommand), typeof(ICommand), typeof(CarouselViewControl), null);

        private object currentItem;
        private bool shiftingPosition;
        private bool laidOut;

        public event System.EventHandler<PositionSelectedEventArgs> PositionSelected;

        public event System.EventHandler<ScrolledEventArgs> Scrolled;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int Position
        {
            get { return (int)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public CarouselViewOrientation Orientation
        {
            get { return (CarouselViewOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public int InterPageSpacing
        {
            get { return (int)GetValue(InterPageSpacingProperty); }
            set { SetValue(InterPageSpacingProperty, value); }
        }

        public bool ShowIndicators
        {
            get { return (bool)GetValue(ShowIndicatorsProperty); }
            set { SetValue(ShowIndicatorsProperty, value); }
        }

        public IndicatorsShape IndicatorsShape
        {
            get { return (IndicatorsShape)GetValue(IndicatorsShapeProperty); }
            set { SetValue(IndicatorsShapeProperty, value); }
        }

        public bool ShowArrows
        {
            get { return (bool)GetValue(ShowArrowsProperty); }
            set { SetValue(ShowArrowsProperty, value); }
        }

        public float ArrowsTransparency
        {
            get { return (float)GetValue(ArrowsTransparencyProperty); }
            set { SetValue(ArrowsTransparencyProperty, value); }
        }

        // Whether the user may swipe; setting Position from code works either way.
        public bool IsSwipeEnabled
        {
            get { return (bool)GetValue(IsSwipeEnabledProperty); }
            set { SetValue(IsSwipeEnabledProperty, value); }
        }

        // Run with the new position as parameter after PositionSelected.
        public ICommand PositionSelectedCommand
        {
            get { return (ICommand)GetValue(PositionSelectedCommandProperty); }
            set { SetValue(PositionSelectedCommandProperty, value); }
        }

        private void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= OnItemsCollectionChanged;
            }

            if (newItems is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += OnItemsCollectionChanged;
            }

            ShowCurrentItem(false);
        }

        // Items added or removed before the current one move Position along, so the same item
        // stays in view; that is not a new selection, so no events are raised for it.
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int count = ItemsSource.GetCount();
            int position = Position;
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null
                && count > e.NewItems.Count && e.NewStartingIndex >= 0 && e.NewStartingIndex <= position)
            {
                position += e.NewItems.Count;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null
                && e.OldStartingIndex >= 0 && e.OldStartingIndex < position)
            {
                position -= e.OldItems.Count;
            }

            if (count > 0 && position >= count)
            {
                position = count - 1;
            }

            if (position < 0)
            {
                position = 0;
            }

            if (position != Position)
            {
                shiftingPosition = true;
                try
                {
                    Position = position;
                }
                finally
                {
                    shiftingPosition = false;
                }
            }

            ShowCurrentItem(false);
        }

        // Once laid out (the first time it has a height, as the Android renderer then builds its pager), the carousel
        // raises PositionSelected and PositionSelectedCommand for its position.
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (!laidOut && height > 0)
            {
                laidOut = true;
                PositionSelected?.Invoke(this, new PositionSelectedEventArgs { NewValue = Position });
                if (PositionSelectedCommand?.CanExecute(Position) == true)
                {
                    PositionSelectedCommand.Execute(Position);
                }
            }
        }

        private void OnPositionChanged()
        {
            ShowCurrentItem(false);
            if (shiftingPosition)
            {
                return;
            }

            int position = Position;
            Scrolled?.Invoke(this, new ScrolledEventArgs { NewValue = 100 });
            PositionSelected?.Invoke(this, new PositionSelectedEventArgs { NewValue = position });

            var command = PositionSelectedCommand;
            if (command != null && command.CanExecute(position))
            {
                command.Execute(position);
            }
        }

        // Shows the item at Position; the view is kept while that item stays current.
        private void ShowCurrentItem(bool templateChanged)
        {
            var item = ItemsSource.GetItem(Position);
            if (!templateChanged && Content != null && ReferenceEquals(item, currentItem))
            {
                return;
            }

            currentItem = item;
            Content = item == null ? null : CreateItemView(item);
        }

        private View CreateItemView(object item)
        {
            var template = ItemTemplate;
            if (template == null)
            {
                return item as View;
            }

            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }

            var content = template?.CreateContent();
            var view = content as View;
            if (content is ViewCell cell)
            {
                view = cell.View;
                cell.View = null;
            }

            if (view != null)
            {
                view.BindingContext = item;
            }

            return view;
        }
    }
}
