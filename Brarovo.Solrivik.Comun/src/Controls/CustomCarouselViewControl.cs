using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Effects;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Custom Carusel View Control
    /// </summary>
    public class CustomCarouselViewControl : CarouselViewControl, IDisposable
    {
        /// <summary>
        /// The main lock
        /// </summary>
        private object lockObject = new object();

        /// <summary>
        /// Indicates if the component is swiping
        /// </summary>
        public bool IsSwiping { get; private set; }

        #region AutoSwipe

        /// <summary>
        /// Identifies the <see cref="AutoSwipe"/> bindable property
        /// </summary>
        public static readonly BindableProperty AutoSwipeProperty = BindableProperty.Create(nameof(AutoSwipe), typeof(bool), typeof(CustomCarouselViewControl), false, BindingMode.OneWay);

        /// <summary>
        /// Indicates if the component must to rotate automatically each AutoSwipeMilliseconds milliseconds
        /// </summary>
        public bool AutoSwipe
        {
            get
            {
                return (bool)GetValue(AutoSwipeProperty);
            }
            set
            {
                SetValue(AutoSwipeProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="AutoSwipeMilliseconds"/> bindable property
        /// </summary>
        public static readonly BindableProperty AutoSwipeMillisecondsProperty = BindableProperty.Create(nameof(AutoSwipeMilliseconds), typeof(int), typeof(CustomCarouselViewControl), 3500, BindingMode.OneWay);

        /// <summary>
        /// Miliseconds to wait to rotate automatically
        /// </summary>
        public int AutoSwipeMilliseconds
        {
            get
            {
                return (int)GetValue(AutoSwipeMillisecondsProperty);
            }
            set
            {
                SetValue(AutoSwipeMillisecondsProperty, value);
            }
        }

        /// <summary>
        /// The Cancellation token source to cancel the auto swipe process
        /// </summary>
        private CancellationTokenSource autoSwipeTokenSource;

        /// <summary>
        /// Indicates if autowipe has been stopped
        /// </summary>
        private bool autoSwipeHasBeenStopped;

        /// <summary>
        /// Function to initialize auto swipe
        /// </summary>
        public void InitializeAutoSwipe()
        {
            // This is raised as a property change with this name on Android only. Nothing in this
            // class reacts to it.
            if (AutoSwipe && Device.RuntimePlatform == Device.Android)
            {
                OnPropertyChanged(FIX_AUTOSWIPE_ANDROID_BUG);
            }
            StartAutoSwipe();
            SubscribeToEvents();
        }

        /// <summary>
        /// Cancells the autoSwipe function
        /// </summary>
        public void CancelAutoSwipe()
        {
            // The flag is set before AutoSwiping runs, so that call only cancels the current loop
            // and starts none.
            autoSwipeHasBeenStopped = true;
            AutoSwiping().ConfigureAwait(false);
        }

        /// <summary>
        /// Starts the AutoSwipe function
        /// </summary>
        public void StartAutoSwipe()
        {
            // Clearing the flag lets AutoSwiping start a fresh loop with the current AutoSwipe and
            // AutoSwipeMilliseconds values.
            autoSwipeHasBeenStopped = false;
            AutoSwiping().ConfigureAwait(false);
        }

        /// <summary>
        /// Event received when scrolling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnScrolled(object sender, CarouselView.FormsPlugin.Abstractions.ScrolledEventArgs e)
        {
            // Scroll progress at 0 or 100 (within 1e-05) counts as settled; anything between
            // counts as a swipe in progress.
            IsSwiping = !DoubleExtensions.DoubleEquals(e.NewValue, 100, 1e-05) && !DoubleExtensions.DoubleEquals(e.NewValue, 0, 1e-05);
            // Restarting the loop on every scroll event resets the countdown, so a manual swipe
            // gets a full interval before the next automatic advance.
            AutoSwiping().ConfigureAwait(false);
        }

        /// <summary>
        /// AutoSwipe function
        /// </summary>
        /// <returns></returns>
        private async Task AutoSwiping()
        {
            autoSwipeTokenSource?.Cancel();

            // Every call first cancels the running loop, so at most one timer loop advances the
            // carousel; if the conditions below fail, the old loop is stopped and no new one
            // starts.
            if (AutoSwipe && AutoSwipeMilliseconds > 0 && !autoSwipeHasBeenStopped)
            {
                autoSwipeTokenSource = new CancellationTokenSource();
                var token = autoSwipeTokenSource.Token;
                // The loop ends only through the token. The token is checked after each delay, so
                // a cancelled loop finishes its current wait but never advances again.
                while (true)
                {
                    await Task.Delay(AutoSwipeMilliseconds);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    // Position is a bindable property of the view, so it is changed on the main
                    // thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsSwiping = true;
                        Position++;

                        // On iOS the position wraps to the first item after the last distinct
                        // item. Elsewhere, edge padding in OnPositionChanged keeps the carousel
                        // going.
                        if (Device.RuntimePlatform == Device.iOS && Position == realItemSourceCount)
                        {
                            Position = 0;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Function to unsubscribe all events
        /// </summary>
        private void UnsubscribeToEvents()
        {
            Scrolled -= OnScrolled;
        }

        /// <summary>
        /// Function to subscribe all events
        /// </summary>
        private void SubscribeToEvents()
        {
            // Removing the handler first keeps repeated initialization from attaching OnScrolled
            // more than once.
            UnsubscribeToEvents();
            Scrolled += OnScrolled;
        }

        ~CustomCarouselViewControl()
        {
            UnsubscribeToEvents();
        }
        #endregion AutoSwipe


        #region Custom Infinite circular scrollview

        /// <summary>
        /// To avoid some concurrency problems in clone actions
        /// </summary>
        private bool isLocked = false;

        /// <summary>
        /// Identifies the <see cref="CustomItemsSource"/> bindable property
        /// </summary>
        public static readonly BindableProperty CustomItemsSourceProperty = BindableProperty.Create(nameof(CustomItemsSource), typeof(IList), typeof(CustomCarouselViewControl), null, BindingMode.OneWay);

        /// <summary>
        /// Items source
        /// </summary>
        public IList CustomItemsSource
        {
            get { return (IList)GetValue(CustomItemsSourceProperty); }
            set { SetValue(CustomItemsSourceProperty, value); }
        }

        /// <summary>
        /// The Inmutable List to use to create a circular infinite icrementing/decrementing function
        /// </summary>
        private IReadOnlyList<IEntity> inmutableItemsSource;

        /// <summary>
        /// The real number of offers to show
        /// </summary>
        private int realItemSourceCount;

        /// <summary>
        /// Bindable property for carousel actual position value from custom list
        /// </summary>
        public static readonly BindableProperty CustomPositionProperty = BindableProperty.Create(nameof(CustomPosition), typeof(int), typeof(CustomCarouselViewControl), -1, defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            (bindable as CustomCarouselViewControl)?.UpdateIndicators();
        });

        /// <summary>
        ///  Used to fix size in Android
        /// </summary>
        public const string FIX_SIZE_ANDROID_BUG = nameof(FIX_SIZE_ANDROID_BUG);

        /// <summary>
        ///  Used to fix size in AutoSwipe
        /// </summary>
        public const string FIX_AUTOSWIPE_ANDROID_BUG = nameof(FIX_AUTOSWIPE_ANDROID_BUG);

        /// <summary>
        /// Position value from custom list
        /// </summary>
        public int CustomPosition
        {
            get
            {
                return (int)GetValue(CustomPositionProperty);
            }
            private set
            {
                SetValue(CustomPositionProperty, value);
            }
        }

        /// <summary>
        /// Position changed
        /// </summary>
        private void OnPositionChanged()
        {
            // isLocked is released only inside the main-thread callback, so selections that arrive
            // before padding finishes are ignored.
            if (isLocked || ItemsSource == null || ItemsSource.GetCount() == 0)
            {
                return;
            }

            isLocked = true;
            lock (lockObject)
            {
                UpdatePosition();
                var itemsSourceData = ItemsSource as IList;
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IList addBefore = new List<object>();
                        IList addAfter = new List<object>();
                        // Within two items of the start, the two cyclic predecessors of the first
                        // item are prepended. With A B C D E showing A: E is inserted at 0, then D
                        // is inserted at 0, giving D E A B C D E.
                        if (Position < 2)
                        {
                            var element1 = inmutableItemsSource.Previous(itemsSourceData[0]);
                            var element2 = inmutableItemsSource.Previous(element1);
                            addBefore.Add(element1);
                            addBefore.Add(element2);
                        }

                        // Within two items of the end, the two cyclic successors of the last item
                        // are appended in order.
                        if (Position >= itemsSourceData.Count - 2)
                        {
                            var element1 = inmutableItemsSource.Next(itemsSourceData[itemsSourceData.Count - 1]);
                            var element2 = inmutableItemsSource.Next(element1);
                            addAfter.Add(element1);
                            addAfter.Add(element2);
                        }

                        foreach (var element in addBefore)
                        {
                            itemsSourceData.Insert(0, element);
                        }

                        foreach (var element in addAfter)
                        {
                            itemsSourceData.Add(element);
                        }

                        // The auto-swipe timer restarts after each selection so the interval
                        // counts from the new position.
                        AutoSwiping().ConfigureAwait(false);
                    }
                    finally
                    {
                        // The lock is released even if padding throws, so later selections are not
                        // blocked permanently.
                        isLocked = false;
                    }
                });
            }
        }

        /// <summary>
        /// Updates CustomPosition
        /// </summary>
        private void UpdatePosition()
        {
            var itemsSource = ItemsSource as IList;
            if (itemsSource.Count > Position)
            {
                // Clones share the Id of their source item. The first match is an original, so
                // CustomPosition stays in 0..realItemSourceCount-1.
                var currentElement = itemsSource[Position] as IEntity;
                var position = inmutableItemsSource.IndexOf(entity => entity.Id == currentElement.Id);
                CustomPosition = position;
            }
        }

        /// <summary>
        /// Control Constructor
        /// </summary>
        public CustomCarouselViewControl()
        {
            // The plugin runs this command when a position is selected; it drives indicator
            // updates and edge padding.
            PositionSelectedCommand = new Command(OnPositionChanged);
        }

        /// <summary>
        /// Function to set controlsize in Android
        /// </summary>
        public void OnAppearing()
        {
            RecalculateCarouselSize();
            StartAutoSwipe();
        }

        /// <summary>
        /// Function to stop autoswipe
        /// </summary>
        public void OnDisappearing()
        {
            CancelAutoSwipe();
        }

        /// <summary>
        /// On property change gets executed when a property changes
        /// </summary>
        /// <param name="propertyName"></param>
        protected async override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == CustomItemsSourceProperty.PropertyName)
            {
                if (CustomItemsSource != null && CustomItemsSource.Count > 0)
                {
                    // The timer is stopped first so it cannot advance Position while the lists are
                    // rebuilt.
                    CancelAutoSwipe();

                    await WaitAndLockSwipeIfCurrentlyIsSwiping();

                    inmutableItemsSource = null;
                    realItemSourceCount = 0;
                    // Clearing ItemsSource and the positions before the rebuild keeps padding and
                    // indicator updates from using stale lists.
                    ItemsSource = new List<object>();
                    CustomPosition = -1;
                    Position = 0;

                    //Infinite                
                    var newCustomItemsSource = CustomItemsSource.Cast<IEntity>().ToList();
                    // Whole cycles of clones are appended to the bound list itself until it has at
                    // least 5 items and ends on the original last item. Two items A B become A B
                    // A' B' A'' B'' (6); three items become 6; five or more are left unchanged.
                    while (CustomItemsSource.Count < 5 || CustomItemsSource.Cast<IEntity>().LastOrDefault().Id != newCustomItemsSource.LastOrDefault().Id)
                    {
                        IEntity lastElement = CustomItemsSource[CustomItemsSource.Count - 1] as IEntity;
                        IEntity lastElementClone = ((Utils.ICloneable)newCustomItemsSource.Next(e => e.Id == lastElement.Id)).Clone() as IEntity;
                        CustomItemsSource.Add(lastElementClone);
                    }

                    inmutableItemsSource = new List<IEntity>(CustomItemsSource.Cast<IEntity>());
                    // Clones share Ids, so counting distinct Ids gives the number of real items,
                    // which is also the number of indicators.
                    realItemSourceCount = inmutableItemsSource.GroupBy(e => new { e.Id }).Distinct().Count();

                    // Indicators are drawn before ItemsSource is set, so the first CustomPosition
                    // update finds the grid in place.
                    DrawIndicators();

                    // An ObservableCollection is used so that the Insert and Add calls in
                    // OnPositionChanged reach the view.
                    ItemsSource = new System.Collections.ObjectModel.ObservableCollection<object>(CustomItemsSource.Cast<object>());
                    InitializeAutoSwipe();
                }
                else
                {
                    CancelAutoSwipe();
                    inmutableItemsSource = null;
                    realItemSourceCount = 0;
                    ItemsSource = new List<object>();
                    CustomPosition = -1;
                    Position = 0;
                    DrawIndicators();
                }
            }
        }

        /// <summary>
        /// On iOS only, swiping is disabled for one second while a swipe is in progress, letting it
        /// settle before the items are replaced.
        /// </summary>
        private async Task WaitAndLockSwipeIfCurrentlyIsSwiping()
        {
            if (Device.RuntimePlatform == Device.iOS && IsSwiping)
            {
                // This has no effect on other platforms or when no swipe is in progress.
                IsSwipeEnabled = false;
                await Task.Delay(1000);
                IsSwipeEnabled = true;
            }
        }

        /// <summary>
        /// Function to notify changes to recalculate size in Android
        /// </summary>
        private void RecalculateCarouselSize()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                OnPropertyChanged(FIX_SIZE_ANDROID_BUG);
            }
        }

        /// <summary>
        /// dispose function in case it is required
        /// </summary>
        public void Dispose()
        {
            // Only the token source is cancelled and disposed. The Scrolled handler is removed in the finalizer.
            this.autoSwipeTokenSource?.Cancel();
            this.autoSwipeTokenSource?.Dispose();
            this.autoSwipeTokenSource = null;
        }

        #endregion Custom Infinite circular scrollview


        #region Custom indicators

        /// <summary>
        /// Creates the default selected indicator item template instance.
        /// </summary>
        private static DataTemplate CreateDefaultSelectedIndicatorItemTemplate()
        {
            return new DataTemplate(() => new CachedImage { WidthRequest = 5, Source = "carousel_selected_indicator.png", HorizontalOptions = LayoutOptions.FillAndExpand, Aspect = Aspect.AspectFill });
        }

        /// <summary>
        /// Creates the default unselected indicator item template instance.
        /// </summary>
        private static DataTemplate CreateDefaultUnselectedIndicatorItemTemplate()
        {
            return new DataTemplate(() => new CachedImage { WidthRequest = 5, Source = "carousel_indicator.png", HorizontalOptions = LayoutOptions.FillAndExpand, Aspect = Aspect.AspectFill });
        }

        /// <summary>
        /// View containing the set of indicators for the CarouselView
        /// </summary>
        public ContentView IndicatorsView
        {
            get { return (ContentView)GetValue(IndicatorsViewProperty); }
            set { SetValue(IndicatorsViewProperty, value); }
        }

        /// <summary>
        /// Automatically draws the bindable property selected indicator item template view on every indicator
        /// </summary>
        public DataTemplate SelectedIndicatorItemTemplate
        {
            get { return (DataTemplate)GetValue(SelectedIndicatorItemTemplateProperty); }
            set { SetValue(SelectedIndicatorItemTemplateProperty, value); }
        }

        /// <summary>
        /// Automatically draws the bindable property unselected indicator item template view on every indicator
        /// </summary>
        public DataTemplate UnselectedIndicatorItemTemplate
        {
            get { return (DataTemplate)GetValue(UnselectedIndicatorItemTemplateProperty); }
            set { SetValue(UnselectedIndicatorItemTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the IndicatorsView bindable property.
        /// </summary>
        public static readonly BindableProperty IndicatorsViewProperty = BindableProperty.Create(nameof(IndicatorsView), typeof(ContentView), typeof(CustomCarouselViewControl), null, BindingMode.OneWay);

        /// <summary>
        /// Identifies the SelectedIndicatorItemTemplate bindable property.
        /// </summary>
        public static readonly BindableProperty SelectedIndicatorItemTemplateProperty = BindableProperty.Create(nameof(SelectedIndicatorItemTemplate), typeof(DataTemplate), typeof(CustomCarouselViewControl), CreateDefaultSelectedIndicatorItemTemplate(), BindingMode.OneWay);

        /// <summary>
        /// Identifies the UnselectedIndicatorItemTemplate bindable property.
        /// </summary>
        public static readonly BindableProperty UnselectedIndicatorItemTemplateProperty = BindableProperty.Create(nameof(UnselectedIndicatorItemTemplate), typeof(DataTemplate), typeof(CustomCarouselViewControl), CreateDefaultUnselectedIndicatorItemTemplate(), BindingMode.OneWay);

        /// <summary>
        /// Function to automatically draw indicators
        /// </summary>
        private void DrawIndicators()
        {
            if (IndicatorsView == null || SelectedIndicatorItemTemplate == null || UnselectedIndicatorItemTemplate == null)
            {
                return;
            }

            // A new grid replaces any previous indicators each time the items source is rebuilt.
            var view = new Grid();
            IndicatorsView.Content = view;

            for (int i = 0; i < realItemSourceCount; i++)
            {
                // An orientation other than horizontal or vertical leaves the grid empty.
                if (Orientation.Equals(CarouselViewOrientation.Horizontal))
                {
                    view.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                    var selectedIndicatorItemTemplateView = SelectedIndicatorItemTemplate.CreateContent() as View;

                    // Each cell stacks the selected view over the unselected one. The selected
                    // view is added last so it draws on top, and starts hidden.
                    selectedIndicatorItemTemplateView.IsVisible = false;
                    // Only the selected view gets an AutomationId; UpdateIndicators uses it as
                    // that indicator's index.
                    selectedIndicatorItemTemplateView.AutomationId = i.ToString();

                    var unselectedIndicatorItemTemplateView = UnselectedIndicatorItemTemplate.CreateContent() as View;

                    Grid.SetColumn(selectedIndicatorItemTemplateView, i);
                    Grid.SetColumn(unselectedIndicatorItemTemplateView, i);

                    view.Children.Add(unselectedIndicatorItemTemplateView);
                    view.Children.Add(selectedIndicatorItemTemplateView);
                }
                else if (Orientation.Equals(CarouselViewOrientation.Vertical))
                {
                    view.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                    var selectedIndicatorItemTemplateView = SelectedIndicatorItemTemplate.CreateContent() as View;

                    selectedIndicatorItemTemplateView.IsVisible = false;
                    selectedIndicatorItemTemplateView.AutomationId = i.ToString();

                    var unselectedIndicatorItemTemplateView = UnselectedIndicatorItemTemplate.CreateContent() as View;

                    Grid.SetRow(selectedIndicatorItemTemplateView, i);
                    Grid.SetRow(unselectedIndicatorItemTemplateView, i);

                    view.Children.Add(unselectedIndicatorItemTemplateView);
                    view.Children.Add(selectedIndicatorItemTemplateView);
                }
            }
        }

        /// <summary>
        /// Function to automatically update indicators
        /// </summary>
        private void UpdateIndicators()
        {
            var grid = IndicatorsView?.Content as Grid;
            // Children without an AutomationId (the unselected views) are never toggled and stay
            // visible underneath.
            var childs = grid?.Children?.Where(c => c.AutomationId != null);
            if (childs == null)
            {
                return;
            }

            foreach (var view in childs)
            {
                // An AutomationId that does not parse gives index 0.
                int.TryParse(view.AutomationId, out int index);

                // With CustomPosition at its default of -1, no selected view is shown.
                view.IsVisible = index == CustomPosition;
            }
        }
        #endregion Custom indicators
    }
}
