/*
 * Both bindable properties call Refresh whenever they change, and Refresh writes the inherited
 * ProgressBar.Progress from them.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ContentViews
{
    /// <summary>
    /// Progress bar of a download: Percentage from 0 to 1, full once IsCompleted.
    /// </summary>
    public class CustomProgressBar : ProgressBar
    {
        public static readonly BindableProperty PercentageProperty =
            BindableProperty.Create(nameof(Percentage), typeof(double), typeof(CustomProgressBar), 0d,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomProgressBar)bindable).Refresh());

        public static readonly BindableProperty IsCompletedProperty =
            BindableProperty.Create(nameof(IsCompleted), typeof(bool), typeof(CustomProgressBar), false,
                propertyChanged: (bindable, oldValue, newValue) => ((CustomProgressBar)bindable).Refresh());

        public double Percentage
        {
            get => (double)GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value);
        }

        public bool IsCompleted
        {
            get => (bool)GetValue(IsCompletedProperty);
            set => SetValue(IsCompletedProperty, value);
        }

        private void Refresh()
        {
            // IsCompleted wins over Percentage: Percentage 0.4 with IsCompleted true shows 1, and
            // clearing IsCompleted shows 0.4 again. Refresh runs only on a change, so with both
            // defaults untouched Progress keeps the ProgressBar's own value.
            Progress = IsCompleted ? 1 : Percentage;
        }
    }
}
