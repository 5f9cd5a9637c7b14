// Stand-in for the CardsView package (PanCardView, not served here): CardsView shows the item at SelectedIndex; CarouselView and CoverFlowView build on it.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PanCardView.Enums;
using PanCardView.EventArgs;
using PanCardView.Processors;
using Xamarin.Forms;

namespace PanCardView
{
    public delegate void CardsViewItemDisappearingHandler(CardsView view, ItemDisappearingEventArgs args);

    /// <summary>
    /// Shows the item at SelectedIndex: built from ItemTemplate, or the item itself when it is a
    /// View and there is no template. The cards next to it are built too and kept hidden; they
    /// are CurrentBackViews. There is no renderer and no animation, so a change of SelectedIndex
    /// takes effect at once. A swipe comes in through the two SwipeGestureRecognizers in
    /// GestureRecognizers (SendSwiped, as a platform renderer would call it): Left shows the next
    /// item, Right the previous one, Up and Down only raise ItemSwipedCommand. Views put inside the
    /// control in XAML (for example an IndicatorsControl) go to Children, above the cards.
    /// </summary>
    [ContentProperty(nameof(Children))]
    public class CardsView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CardsView), null,
                propertyChanged: (b, o, n) => ((CardsView)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CardsView), null,
                propertyChanged: (b, o, n) => _ = ((CardsView)b).HardSetAsync());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CardsView), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CardsView)b).SetAllViews(false),
                coerceValue: (b, v) => ((CardsView)b).Normalize((int)v));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CardsView), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CardsView)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty IsCyclicalProperty =
            BindableProperty.Create(nameof(IsCyclical), typeof(bool), typeof(CardsView), false,
                propertyChanged: (b, o, n) => ((CardsView)b).SetAllViews(false),
                defaultValueCreator: b => ((CardsView)b).DefaultIsCyclical);

        public static readonly BindableProperty IsAutoNavigatingAnimationEnabledProperty =
            BindableProperty.Create(nameof(IsAutoNavigatingAnimationEnabled), typeof(bool), typeof(CardsView), true);

        public static readonly BindableProperty VerticalSwipeThresholdDistanceProperty =
            BindableProperty.Create(nameof(VerticalSwipeThresholdDistance), typeof(double), typeof(CardsView), 100d,
                propertyChanged: (b, o, n) => ((CardsView)b).verticalSwipe.Threshold = (uint)(double)n);

        public static readonly BindableProperty ItemSwipedCommandProperty =
            BindableProperty.Create(nameof(ItemSwipedCommand), typeof(ICommand), typeof(CardsView), null);

        private readonly AbsoluteLayout layout = new AbsoluteLayout();
        private readonly SwipeGestureRecognizer verticalSwipe;
        private readonly Dictionary<int, View> cards = new Dictionary<int, View>();
        private int shownIndex = -1;

        public CardsView()
        {
            Content = layout;

            var horizontalSwipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Left | SwipeDirection.Right };
            verticalSwipe = new SwipeGestureRecognizer
            {
                Direction = SwipeDirection.Up | SwipeDirection.Down,
                Threshold = (uint)VerticalSwipeThresholdDistance
            };
            horizontalSwipe.Swiped += OnSwiped;
            verticalSwipe.Swiped += OnSwiped;
            GestureRecognizers.Add(horizontalSwipe);
            GestureRecognizers.Add(verticalSwipe);
        }

        public event CardsViewItemDisappearingHandler ItemDisappearing;

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool IsCyclical
        {
            get => (bool)GetValue(IsCyclicalProperty);
            set => SetValue(IsCyclicalProperty, value);
        }

        public bool IsAutoNavigatingAnimationEnabled
        {
            get => (bool)GetValue(IsAutoNavigatingAnimationEnabledProperty);
            set => SetValue(IsAutoNavigatingAnimationEnabledProperty, value);
        }

        public double VerticalSwipeThresholdDistance
        {
            get => (double)GetValue(VerticalSwipeThresholdDistanceProperty);
            set => SetValue(VerticalSwipeThresholdDistanceProperty, value);
        }

        public ICommand ItemSwipedCommand
        {
            get => (ICommand)GetValue(ItemSwipedCommandProperty);
            set => SetValue(ItemSwipedCommandProperty, value);
        }

        public IList<View> Children => layout.Children;

        public int ItemsCount => ItemsSource?.Count ?? 0;

        public View CurrentView { get; private set; }

        public IReadOnlyList<View> CurrentBackViews { get; private set; } = new View[0];

        /// <summary>
        /// Changes are applied at once, so these are true only inside handlers called while one
        /// is applied: a swipe (user) or a change of SelectedIndex made in code (auto).
        /// </summary>
        public bool IsUserInteractionRunning { get; private set; }

        public bool IsAutoInteractionRunning { get; private set; }

        protected virtual bool DefaultIsCyclical => false;

        /// <summary>
        /// Rebuilds every card; called when ItemsSource, its contents or ItemTemplate change.
        /// </summary>
        protected virtual Task HardSetAsync()
        {
            SetAllViews(true);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Puts the current card and its hidden neighbours in place. With isHardSet all cards are
        /// built anew; otherwise cards already built for those indexes are kept.
        /// </summary>
        protected void SetAllViews(bool isHardSet)
        {
            var items = ItemsSource;
            int count = ItemsCount;
            if (isHardSet || count == 0)
            {
                foreach (var card in cards.Values)
                {
                    layout.Children.Remove(card);
                }
                cards.Clear();
            }
            if (count == 0)
            {
                CurrentView = null;
                CurrentBackViews = new View[0];
                shownIndex = -1;
                SelectedItem = null;
                return;
            }

            int index = Normalize(SelectedIndex);
            if (index != SelectedIndex)
            {
                // The property's change handler comes back here with the corrected index.
                SelectedIndex = index;
                return;
            }

            var wanted = new List<int> { index };
            foreach (int neighbour in new[] { index - 1, index + 1 })
            {
                int i = IsCyclical ? Normalize(neighbour) : neighbour;
                if (i >= 0 && i < count && !wanted.Contains(i))
                {
                    wanted.Add(i);
                }
            }
            foreach (int old in cards.Keys.Except(wanted).ToList())
            {
                layout.Children.Remove(cards[old]);
                cards.Remove(old);
            }
            foreach (int i in wanted)
            {
                if (!cards.ContainsKey(i))
                {
                    cards[i] = CreateCard(items[i]);
                }
                var card = cards[i];
                if (card == null)
                {
                    continue;
                }
                if (card.Parent != layout)
                {
                    AbsoluteLayout.SetLayoutBounds(card, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(card, AbsoluteLayoutFlags.All);
                    layout.Children.Insert(0, card);
                }
                card.IsVisible = i == index;
                PrepareCard(card, i == index);
            }

            int previous = shownIndex;
            shownIndex = index;
            CurrentView = cards[index];
            CurrentBackViews = wanted.Skip(1).Select(i => cards[i]).Where(v => v != null).ToArray();
            SelectedItem = items[index];

            if (!isHardSet && previous >= 0 && previous != index)
            {
                IsAutoInteractionRunning = !IsUserInteractionRunning;
                ItemDisappearing?.Invoke(this, new ItemDisappearingEventArgs());
                IsAutoInteractionRunning = false;
            }
        }

        /// <summary>
        /// Lets a subclass adjust a card each time it is placed as the front or a back card.
        /// </summary>
        internal virtual void PrepareCard(View card, bool isFront)
        {
        }

        private View CreateCard(object item)
        {
            if (ItemTemplate == null)
            {
                return item as View;
            }
            var view = (View)ItemTemplate.CreateContent();
            view.BindingContext = item;
            return view;
        }

        /// <summary>
        /// Wraps an index into range when cyclical and clamps it otherwise; with no items it is
        /// left alone, so a bound index survives until the items arrive.
        /// </summary>
        private int Normalize(int index)
        {
            int count = ItemsCount;
            if (count == 0)
            {
                return index;
            }
            if (IsCyclical)
            {
                return ((index % count) + count) % count;
            }
            return index < 0 ? 0 : index >= count ? count - 1 : index;
        }

        private void OnItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null)
            {
                oldItems.CollectionChanged -= OnItemsChanged;
            }
            if (newItems != null)
            {
                newItems.CollectionChanged += OnItemsChanged;
            }
            OnItemsChanged(this, null);
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(ItemsCount));
            _ = HardSetAsync();
        }

        private void OnSelectedItemChanged(object item)
        {
            var items = ItemsSource;
            if (items == null || (shownIndex >= 0 && shownIndex < items.Count && Equals(items[shownIndex], item)))
            {
                return;
            }
            int index = items.IndexOf(item);
            if (index >= 0)
            {
                SelectedIndex = index;
            }
        }

        private void OnSwiped(object sender, SwipedEventArgs e)
        {
            if (shownIndex < 0)
            {
                return;
            }
            var item = ItemsSource[shownIndex];
            ItemSwipeDirection direction;
            IsUserInteractionRunning = true;
            try
            {
                switch (e.Direction)
                {
                    case SwipeDirection.Left:
                    case SwipeDirection.Right:
                        direction = e.Direction == SwipeDirection.Left ? ItemSwipeDirection.Left : ItemSwipeDirection.Right;
                        int target = shownIndex + (direction == ItemSwipeDirection.Left ? 1 : -1);
                        if (!IsCyclical && (target < 0 || target >= ItemsCount))
                        {
                            return;
                        }
                        SelectedIndex = target;
                        break;
                    case SwipeDirection.Up:
                        direction = ItemSwipeDirection.Up;
                        break;
                    default:
                        direction = ItemSwipeDirection.Down;
                        break;
                }
            }
            finally
            {
                IsUserInteractionRunning = false;
            }

            var args = new ItemSwipedEventArgs(item, direction);
            if (ItemSwipedCommand?.CanExecute(args) == true)
            {
                ItemSwipedCommand.Execute(args);
            }
        }
    }

    /// <summary>
    /// A CardsView that is cyclical unless told otherwise.
    /// </summary>
    public class CarouselView : CardsView
    {
        protected override bool DefaultIsCyclical => true;
    }

    /// <summary>
    /// A carousel whose processors give the scale of the front card and of the back cards.
    /// PositionShiftValue and SlideShowDuration are held for a renderer; no slide show runs here.
    /// </summary>
    public class CoverFlowView : CarouselView
    {
        public static readonly BindableProperty PositionShiftValueProperty =
            BindableProperty.Create(nameof(PositionShiftValue), typeof(double), typeof(CoverFlowView), 0d);

        public static readonly BindableProperty SlideShowDurationProperty =
            BindableProperty.Create(nameof(SlideShowDuration), typeof(int), typeof(CoverFlowView), 0);

        private readonly BaseCoverFlowFrontViewProcessor frontViewProcessor;
        private readonly BaseCoverFlowBackViewProcessor backViewProcessor;

        public CoverFlowView()
            : this(new BaseCoverFlowFrontViewProcessor(), new BaseCoverFlowBackViewProcessor())
        {
        }

        public CoverFlowView(BaseCoverFlowFrontViewProcessor frontViewProcessor, BaseCoverFlowBackViewProcessor backViewProcessor)
        {
            this.frontViewProcessor = frontViewProcessor;
            this.backViewProcessor = backViewProcessor;
        }

        public double PositionShiftValue
        {
            get => (double)GetValue(PositionShiftValueProperty);
            set => SetValue(PositionShiftValueProperty, value);
        }

        public int SlideShowDuration
        {
            get => (int)GetValue(SlideShowDurationProperty);
            set => SetValue(SlideShowDurationProperty, value);
        }

        internal override void PrepareCard(View card, bool isFront)
        {
            card.Scale = isFront ? frontViewProcessor.ScaleFactor : backViewProcessor.ScaleFactor;
        }
    }
}
