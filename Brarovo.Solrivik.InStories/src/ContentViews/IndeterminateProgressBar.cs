/*
 * Animates a progress bar in a loop while IsRunning is true. Setting it true starts a Device timer
 * that adds 0.05 to Progress every 50 ms and wraps back to 0 once Progress reaches 1. Setting it
 * false resets Progress to 0, and the timer then stops itself at its next tick.
 */
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// Progress bar for work of unknown length: while IsRunning it fills again and again.
    /// </summary>
    public class IndeterminateProgressBar : ProgressBar
    {
        private const int STEP_MILLISECONDS = 50;
        private const double STEP = 0.05;

        public static readonly BindableProperty IsRunningProperty =
            BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(IndeterminateProgressBar), false,
                propertyChanged: (bindable, oldValue, newValue) => ((IndeterminateProgressBar)bindable).OnIsRunningChanged((bool)newValue));

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set => SetValue(IsRunningProperty, value);
        }

        public Color ProgressBarColor
        {
            get => ProgressColor;
            set => ProgressColor = value;
        }

        private void OnIsRunningChanged(bool isRunning)
        {
            if (!isRunning)
            {
                Progress = 0;
                return;
            }

            Device.StartTimer(TimeSpan.FromMilliseconds(STEP_MILLISECONDS), () =>
            {
                if (!IsRunning)
                    return false;

                // From 0 it takes about twenty steps of 50 ms to reach 1, so one fill lasts about
                // a second before it starts over at 0.
                Progress = Progress >= 1 ? 0 : Progress + STEP;
                return true;
            });
        }
    }
}
