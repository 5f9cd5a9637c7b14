using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Grid that tells when it is swiped left or right or tapped (the platform renderer reads the
    /// gestures and calls the On methods). A tap also runs TappedCommand with the grid's
    /// BindingContext.
    /// </summary>
    public class SwipeGestureGrid : Grid
    {
        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(SwipeGestureGrid), null);

        public event EventHandler SwipeLeft;

        public event EventHandler SwipeRight;

        public event EventHandler Tapped;

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }

        public void OnSwipeLeft(EventArgs e)
        {
            SwipeLeft?.Invoke(this, e);
        }

        public void OnSwipeRight(EventArgs e)
        {
            SwipeRight?.Invoke(this, e);
        }

        public void OnTapped(EventArgs e)
        {
            Tapped?.Invoke(this, e);
            if (TappedCommand?.CanExecute(BindingContext) == true)
            {
                TappedCommand.Execute(BindingContext);
            }
        }
    }
}
