/*
 * Shows progress over a waveform by stacking two images in a Grid and clipping the top one to a
 * rectangle. The rectangle's width is the fraction Value / Maximum of the control's width, capped
 * at the full width. A horizontal drag changes Value relative to where the drag began, and every
 * change of Value recomputes the clip and raises ValueChanged with the old and new values. Because
 * the clip width depends on the current size, OnSizeAllocated repeats the same calculation
 * whenever the layout changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Slider with waveform style.
    /// </summary>
    public class WaveformSlider : ContentView
    {
        private readonly Image imageBottom = new Image()
        {
            VerticalOptions = LayoutOptions.CenterAndExpand
        };

        /// <summary>
        /// Starts with an empty clip rectangle, so none of the top image shows until a Value change
        /// or a size allocation sets one.
        /// </summary>
        private readonly Image imageTop = new Image()
        {
            Clip = new RectangleGeometry(),
            VerticalOptions = LayoutOptions.CenterAndExpand
        };

        #region Properties

        public static Xamarin.Forms.BindableProperty ImageBottomSourceProperty =
            BindableProperty.Create("ImageBottomSource", typeof(string), typeof(WaveformSlider), null, propertyChanged: ImageBottomSourcePropertyChanged);

        public static Xamarin.Forms.BindableProperty ImageTopSourceProperty =
            BindableProperty.Create("ImageTopSource", typeof(string), typeof(WaveformSlider), null, propertyChanged: ImageTopSourcePropertyChanged);

        public static Xamarin.Forms.BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(double), typeof(WaveformSlider), null, propertyChanged: ValuePropertyChanged);

        public static Xamarin.Forms.BindableProperty MaximumProperty =
            BindableProperty.Create("Maximum", typeof(double), typeof(WaveformSlider), defaultValue: 1.0);

        public string ImageBottomSource
        {
            get { return (string)this.GetValue(ImageBottomSourceProperty); }
            set { this.SetValue(ImageBottomSourceProperty, value); }
        }

        public string ImageTopSource
        {
            get { return (string)this.GetValue(ImageTopSourceProperty); }
            set { this.SetValue(ImageTopSourceProperty, value); }
        }

        public double Value
        {
            get => (double)this.GetValue(ValueProperty);
            set => this.SetValue(ValueProperty, value);
        }

        public double Maximum
        {
            get => (double)this.GetValue(MaximumProperty);
            set => this.SetValue(MaximumProperty, value);
        }

        #endregion

        #region Constructor

        public WaveformSlider()
        {
            Grid grid = new Grid();
            grid.Children.Add(this.imageBottom);
            grid.Children.Add(this.imageTop);

            PanGestureRecognizer panGesture = new PanGestureRecognizer();
            panGesture.PanUpdated += this.panGesture_PanUpdated;
            grid.GestureRecognizers.Add(panGesture);

            Content = grid;
        }

        #endregion

        #region Public Methods 

        /// <summary>
        /// Value captured when a drag starts; each running update adds to it, not to the previous
        /// update, because TotalX is measured from the start of the drag.
        /// </summary>
        double panGestureValueInit;

        private void panGesture_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Started)
            {
                this.panGestureValueInit = this.Value;
            }
            else if (e.StatusType == GestureStatus.Running)
            {
                // Example: Width 200, Maximum 60, start value 10 and TotalX 50 give 10 + 60 × 50 /
                // 200 = 25. Value is not clamped here; only the clip calculation caps what is
                // shown, and Completed or Canceled states keep the last value.
                this.Value = this.panGestureValueInit + this.Maximum * (e.TotalX / this.Width);
            }
        }

        #endregion

        #region Methods 

        /// <summary>
        /// Assigns the string through its implicit conversion to ImageSource.
        /// </summary>
        private static void ImageBottomSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as WaveformSlider).imageBottom.Source = newValue as string;
        }

        private static void ImageTopSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as WaveformSlider).imageTop.Source = newValue as string;
        }

        private static void ValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var weaveformSliderInstance = (bindable as WaveformSlider);
            double previousValue = (double)oldValue;
            double newValueAsDouble = (double)newValue;

            // Example: Width 200 and Maximum 60 with Value 25 give 200 × 0.4167 ≈ 83; Value 90 is
            // capped at ratio 1, giving 200; Value 0 or below gives 0.
            var progress = newValueAsDouble > 0 ? weaveformSliderInstance.Width * Math.Min(newValueAsDouble / weaveformSliderInstance.Maximum, 1) : 0;

            weaveformSliderInstance.imageTop.Clip = new RectangleGeometry()
            {
                Rect = new Rect(0, 0, progress, weaveformSliderInstance.Height)
            };


            // Raised only after the clip is updated, and only for real changes, since the property
            // callback does not run when an equal value is set again.
            weaveformSliderInstance.ValueChanged?.Invoke(weaveformSliderInstance, new ValueChangedEventArgs(previousValue, newValueAsDouble));
        }

        /// <summary>
        /// Repeats the clip calculation with the allocated size so the visible progress keeps its
        /// ratio when the control is resized.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            var progress = this.Value > 0 ? width * Math.Min(this.Value / this.Maximum, 1) : 0;
            this.imageTop.Clip = new RectangleGeometry()
            {
                Rect = new Rect(0, 0, progress, height)
            };
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        #endregion
    }
}
