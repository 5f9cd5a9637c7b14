// Stand-in for the CardsView package (PanCardView, not served here): the indicator dots of a CardsView.
using System.ComponentModel;
using Xamarin.Forms;

namespace PanCardView.Controls
{
    /// <summary>
    /// A round Frame whose width, height and corner radius follow Size.
    /// </summary>
    public class CircleFrame : Frame
    {
        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(double), typeof(CircleFrame), 10d,
                propertyChanged: (b, o, n) => ((CircleFrame)b).ApplySize());

        public CircleFrame()
        {
            Padding = 0;
            HasShadow = false;
            ApplySize();
        }

        public double Size
        {
            get => (double)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        private void ApplySize()
        {
            WidthRequest = Size;
            HeightRequest = Size;
            CornerRadius = (float)(Size / 2);
        }
    }

    public class IndicatorItemView : CircleFrame
    {
    }

    /// <summary>
    /// One dot per item of the CardsView it is placed in, the dot of the selected item styled
    /// with SelectedIndicatorStyle and the others with UnselectedIndicatorStyle. With
    /// IsTapToNavigateEnabled a tap on a dot selects its item.
    /// </summary>
    public class IndicatorsControl : StackLayout
    {
        public static readonly BindableProperty SelectedIndicatorStyleProperty =
            BindableProperty.Create(nameof(SelectedIndicatorStyle), typeof(Style), typeof(IndicatorsControl), null,
                propertyChanged: (b, o, n) => ((IndicatorsControl)b).Rebuild());

        public static readonly BindableProperty UnselectedIndicatorStyleProperty =
            BindableProperty.Create(nameof(UnselectedIndicatorStyle), typeof(Style), typeof(IndicatorsControl), null,
                propertyChanged: (b, o, n) => ((IndicatorsControl)b).Rebuild());

        public static readonly BindableProperty IsTapToNavigateEnabledProperty =
            BindableProperty.Create(nameof(IsTapToNavigateEnabled), typeof(bool), typeof(IndicatorsControl), true,
                propertyChanged: (b, o, n) => ((IndicatorsControl)b).Rebuild());

        private CardsView cardsView;

        public IndicatorsControl()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public Style SelectedIndicatorStyle
        {
            get => (Style)GetValue(SelectedIndicatorStyleProperty);
            set => SetValue(SelectedIndicatorStyleProperty, value);
        }

        public Style UnselectedIndicatorStyle
        {
            get => (Style)GetValue(UnselectedIndicatorStyleProperty);
            set => SetValue(UnselectedIndicatorStyleProperty, value);
        }

        public bool IsTapToNavigateEnabled
        {
            get => (bool)GetValue(IsTapToNavigateEnabledProperty);
            set => SetValue(IsTapToNavigateEnabledProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (cardsView != null)
            {
                cardsView.PropertyChanged -= OnCardsViewPropertyChanged;
            }
            Element parent = Parent;
            while (parent != null && !(parent is CardsView))
            {
                parent = parent.Parent;
            }
            cardsView = (CardsView)parent;
            if (cardsView != null)
            {
                cardsView.PropertyChanged += OnCardsViewPropertyChanged;
            }
            Rebuild();
        }

        private void OnCardsViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CardsView.SelectedIndex) || e.PropertyName == nameof(CardsView.ItemsCount))
            {
                Rebuild();
            }
        }

        private void Rebuild()
        {
            Children.Clear();
            if (cardsView == null)
            {
                return;
            }
            for (int i = 0; i < cardsView.ItemsCount; i++)
            {
                var dot = new IndicatorItemView
                {
                    Style = i == cardsView.SelectedIndex ? SelectedIndicatorStyle : UnselectedIndicatorStyle
                };
                if (IsTapToNavigateEnabled)
                {
                    int index = i;
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (s, e) => cardsView.SelectedIndex = index;
                    dot.GestureRecognizers.Add(tap);
                }
                Children.Add(dot);
            }
        }
    }
}
