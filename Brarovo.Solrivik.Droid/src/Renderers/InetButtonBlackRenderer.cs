/*
 * Gives an InetButtonBlack a thin border while it is pressed and greys out its native control
 * while disabled. Each element change attaches a touch handler tied to that element. Changes to
 * IsEnabled swap the native colours between fixed grey and white and the element's own colours.
 */
using System.ComponentModel;

using Android.Content;
using Android.Views;

using Brarovo.Solrivik.Comun.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AndroidButton = Android.Widget.Button;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class InetButtonBlackRenderer : ButtonRenderer
    {
        #region Constructor

        /// <summary>
        ///   Used for registration with dependency service
        /// </summary>
        public InetButtonBlackRenderer(Context context) : base(context)
        {
        }

        #endregion

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            // Only InetButtonBlack elements get the touch behaviour.
            var customButton = e.NewElement as InetButtonBlack;

            if (customButton == null)
            {
                return;
            }

            AndroidButton nativeButton = Control;

            // The handler captures this element. Handled stays false so normal click handling
            // continues.
            nativeButton.Touch += (sender, args) =>
            {
                args.Handled = false;

                if (args.Event.Action == MotionEventActions.Down)
                {
                    // Pressing shows a 1-unit border with corner radius 1.
                    customButton.BorderWidth = 1;
                    customButton.CornerRadius = 1;
                }
                else
                {
                    // Only Up clears the border. The corner radius stays at 1, and other actions
                    // leave the border as it is.
                    if (args.Event.Action == MotionEventActions.Up)
                    {
                        customButton.BorderWidth = 0;
                    }
                }
            };
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // While disabled, the native control shows grey AEAEAE with white text.
            if (e.PropertyName == "IsEnabled" && !Control.Enabled)
            {
                Control.SetBackgroundColor(Color.FromHex("#AEAEAE").ToAndroid());
                Control.SetTextColor(Color.White.ToAndroid());
            }
            else
            {
                if (e.PropertyName == "IsEnabled" && Control.Enabled)
                {
                    // When re-enabled, the element's own background and text colours are copied
                    // back to the native control.
                    Control.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
                    Control.SetTextColor(Element.TextColor.ToAndroid());
                }
            }
        }
    }
}
