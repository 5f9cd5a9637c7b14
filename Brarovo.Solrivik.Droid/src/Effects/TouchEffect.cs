/*
 * Forwards native touch-down and touch-up events to the element when it implements
 * ITouchableControl; other actions, such as move or cancel, are ignored. The handler is subscribed
 * at attach and removed at detach, where any error is logged.
 */
using System;
using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace Brarovo.Solrivik.Droid.Effects
{
    public class TouchEffect : PlatformEffect
    {
        readonly Logger log = LoggerFactory.GetLogger(typeof(TouchEffect));

        protected override void OnAttached()
        {
            Control.Touch += TouchHandler;
        }

        protected override void OnDetached()
        {
            try
            {
                Control.Touch -= TouchHandler;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        void TouchHandler(object sender, AView.TouchEventArgs touchEventArgs)
        {
            if (Element is ITouchableControl button && button != null)
            {
                // Down and Up are checked separately, so a single event triggers at most one
                // callback.
                if (touchEventArgs.Event.Action == MotionEventActions.Down)
                {
                    button.OnTouchDown();
                }
                if (touchEventArgs.Event.Action == MotionEventActions.Up)
                {
                    button.OnTouchUp();
                }
            }
        }
    }
}
