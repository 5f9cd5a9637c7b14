// Stand-in for Xamarin.CommunityToolkit (not served here): RangeSlider, two thumbs holding LowerValue and UpperValue.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// LowerValue and UpperValue are snapped to StepValue (counted from MinimumValue) and kept
    /// within MinimumValue..MaximumValue. Each thumb carries a PanGestureRecognizer: a pan
    /// (SendPanStarted, SendPan, SendPanCompleted, as a platform renderer calls them) raises
    /// DragStarted, moves that thumb's value by the pan distance measured against the laid-out
    /// width (no move while the slider has no width), keeps the lower thumb at or below the upper
    /// one, and raises DragCompleted. The track is three BoxViews whose column widths follow the
    /// values; the two value labels use ValueLabelStyle.
    /// </summary>
    public class RangeSlider : ContentView
    {
        public static readonly BindableProperty MinimumValueProperty = Create(nameof(MinimumValue), 0d, OnRangeChanged);

        public static readonly BindableProperty MaximumValueProperty = Create(nameof(MaximumValue), 1d, OnRangeChanged);

        public static readonly BindableProperty StepValueProperty = Create(nameof(StepValue), 0d, OnRangeChanged);

        public static readonly BindableProperty LowerValueProperty =
            BindableProperty.Create(nameof(LowerValue), typeof(double), typeof(RangeSlider), 0d, BindingMode.TwoWay,
                propertyChanged: OnLookChanged, coerceValue: (b, v) => ((RangeSlider)b).Fit((double)v));

        public static readonly BindableProperty UpperValueProperty =
            BindableProperty.Create(nameof(UpperValue), typeof(double), typeof(RangeSlider), 1d, BindingMode.TwoWay,
                propertyChanged: OnLookChanged, coerceValue: (b, v) => ((RangeSlider)b).Fit((double)v));

        public static readonly BindableProperty ThumbSizeProperty = Create(nameof(ThumbSize), 28d, OnLookChanged);

        public static readonly BindableProperty ThumbColorProperty = Create(nameof(ThumbColor), Color.Default, OnLookChanged);

        public static readonly BindableProperty TrackColorProperty = Create(nameof(TrackColor), Color.Default, OnLookChanged);

        public static readonly BindableProperty TrackHighlightColorProperty = Create(nameof(TrackHighlightColor), Color.Default, OnLookChanged);

        public static readonly BindableProperty ValueLabelStyleProperty = Create(nameof(ValueLabelStyle), (Style)null, OnLookChanged);

        private readonly Label lowerLabel = new Label { HorizontalOptions = LayoutOptions.Start };
        private readonly Label upperLabel = new Label { HorizontalOptions = LayoutOptions.End };
        private readonly BoxView lowerThumb = new BoxView { HorizontalOptions = LayoutOptions.Start };
        private readonly BoxView upperThumb = new BoxView { HorizontalOptions = LayoutOptions.End };
        private readonly BoxView[] track = { new BoxView(), new BoxView(), new BoxView() };
        private readonly Grid grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        private double dragStartValue;

        public RangeSlider()
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int i = 0; i < track.Length; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                track[i].HeightRequest = 2;
                track[i].VerticalOptions = LayoutOptions.Center;
                grid.Children.Add(track[i], i, 1);
            }
            grid.Children.Add(lowerLabel, 1, 0);
            grid.Children.Add(upperLabel, 1, 0);
            grid.Children.Add(lowerThumb, 1, 1);
            grid.Children.Add(upperThumb, 1, 1);
            AddPan(lowerThumb, true);
            AddPan(upperThumb, false);
            Content = grid;
            UpdateLook();
        }

        public event EventHandler DragStarted;

        public event EventHandler DragCompleted;

        public double MinimumValue
        {
            get => (double)GetValue(MinimumValueProperty);
            set => SetValue(MinimumValueProperty, value);
        }

        public double MaximumValue
        {
            get => (double)GetValue(MaximumValueProperty);
            set => SetValue(MaximumValueProperty, value);
        }

        public double StepValue
        {
            get => (double)GetValue(StepValueProperty);
            set => SetValue(StepValueProperty, value);
        }

        public double LowerValue
        {
            get => (double)GetValue(LowerValueProperty);
            set => SetValue(LowerValueProperty, value);
        }

        public double UpperValue
        {
            get => (double)GetValue(UpperValueProperty);
            set => SetValue(UpperValueProperty, value);
        }

        public double ThumbSize
        {
            get => (double)GetValue(ThumbSizeProperty);
            set => SetValue(ThumbSizeProperty, value);
        }

        public Color ThumbColor
        {
            get => (Color)GetValue(ThumbColorProperty);
            set => SetValue(ThumbColorProperty, value);
        }

        public Color TrackColor
        {
            get => (Color)GetValue(TrackColorProperty);
            set => SetValue(TrackColorProperty, value);
        }

        public Color TrackHighlightColor
        {
            get => (Color)GetValue(TrackHighlightColorProperty);
            set => SetValue(TrackHighlightColorProperty, value);
        }

        public Style ValueLabelStyle
        {
            get => (Style)GetValue(ValueLabelStyleProperty);
            set => SetValue(ValueLabelStyleProperty, value);
        }

        private static BindableProperty Create<T>(string name, T defaultValue, BindableProperty.BindingPropertyChangedDelegate changed)
            => BindableProperty.Create(name, typeof(T), typeof(RangeSlider), defaultValue, propertyChanged: changed);

        private static void OnRangeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var slider = (RangeSlider)bindable;
            slider.CoerceValue(LowerValueProperty);
            slider.CoerceValue(UpperValueProperty);
            slider.UpdateLook();
        }

        private static void OnLookChanged(BindableObject bindable, object oldValue, object newValue)
            => ((RangeSlider)bindable).UpdateLook();

        private double Fit(double value)
        {
            if (StepValue > 0)
            {
                value = MinimumValue + Math.Round((value - MinimumValue) / StepValue) * StepValue;
            }
            return Math.Max(MinimumValue, Math.Min(MaximumValue, value));
        }

        private void AddPan(BoxView thumb, bool isLower)
        {
            var pan = new PanGestureRecognizer();
            pan.PanUpdated += (sender, e) =>
            {
                switch (e.StatusType)
                {
                    case GestureStatus.Started:
                        dragStartValue = isLower ? LowerValue : UpperValue;
                        DragStarted?.Invoke(this, EventArgs.Empty);
                        break;
                    case GestureStatus.Running:
                        if (Width <= 0)
                        {
                            break;
                        }
                        double value = dragStartValue + e.TotalX / Width * (MaximumValue - MinimumValue);
                        if (isLower)
                        {
                            LowerValue = Math.Min(value, UpperValue);
                        }
                        else
                        {
                            UpperValue = Math.Max(value, LowerValue);
                        }
                        break;
                    default:
                        DragCompleted?.Invoke(this, EventArgs.Empty);
                        break;
                }
            };
            thumb.GestureRecognizers.Add(pan);
        }

        // A part of the track: its share of the width, or no width at all (Forms' grid gives NaN for a column of 0 stars).
        private static GridLength Part(double share) => share > 0 ? new GridLength(share, GridUnitType.Star) : new GridLength(0);

        private void UpdateLook()
        {
            double range = MaximumValue - MinimumValue;
            double lower = range > 0 ? Math.Max(0, Math.Min(1, (LowerValue - MinimumValue) / range)) : 0;
            double upper = range > 0 ? Math.Max(lower, Math.Min(1, (UpperValue - MinimumValue) / range)) : 1;
            grid.ColumnDefinitions[0].Width = Part(lower);
            grid.ColumnDefinitions[1].Width = Part(upper - lower);
            grid.ColumnDefinitions[2].Width = Part(1 - upper);
            track[0].Color = TrackColor;
            track[1].Color = TrackHighlightColor;
            track[2].Color = TrackColor;
            foreach (var thumb in new[] { lowerThumb, upperThumb })
            {
                thumb.Color = ThumbColor;
                thumb.WidthRequest = ThumbSize;
                thumb.HeightRequest = ThumbSize;
                thumb.CornerRadius = ThumbSize / 2;
            }
            lowerThumb.TranslationX = -ThumbSize / 2;
            upperThumb.TranslationX = ThumbSize / 2;
            lowerLabel.Style = ValueLabelStyle;
            upperLabel.Style = ValueLabelStyle;
            // The label format is fixed here, while the toolkit's RangeSlider takes it from its
            // ValueLabelStringFormat property.
            lowerLabel.Text = LowerValue.ToString("0.##");
            upperLabel.Text = UpperValue.ToString("0.##");
        }
    }
}
