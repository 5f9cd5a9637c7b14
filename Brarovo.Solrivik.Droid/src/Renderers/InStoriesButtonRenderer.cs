/*
 * Styles an InStoriesButton on Android. It limits the text to MaxLines with an ellipsis at the end
 * and swaps colours on touch down and touch up. It also recolours the native button when IsEnabled
 * changes and raises HeightRequest to fit the measured text. One touch handler is kept in a field
 * so it can be detached when the element changes, before a new one is attached. The
 * InStoriesButtonTransparent subtype gets its own touch colours. Text height comes from an
 * ITextMeter resolved through DependencyService when the renderer is created.
 */
using Android.Content;
using Android.Text;
using Android.Views;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using AndroidButton = Android.Widget.Button;

namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Renderer class for components in stores
    /// </summary>
    public class InStoriesButtonRenderer : ButtonRenderer
    {
        #region Private Members

        /// <summary>
        /// Resolved once, when the renderer is constructed, and used only for measuring text
        /// height.
        /// </summary>
        readonly ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        /// <summary>
        /// Touch handler currently attached to the native button.
        /// </summary>
        System.EventHandler<Android.Views.View.TouchEventArgs> touchHandler;

        #endregion

        #region Constructor

        /// <summary>
        /// Used for registration with dependency service
        /// </summary>
        public InStoriesButtonRenderer(Context context)
            : base(context)
        {
        }

        #endregion

        #region OnElementChanged

        /// <summary>
        /// Raised when the element is changed
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            var customButton = e.NewElement as InStoriesButton;
            AndroidButton nativeButton = Control;
            // The previous handler is detached before the null check below, so it is removed even
            // when the new element is not an InStoriesButton.
            if (touchHandler != null && nativeButton != null)
            {
                nativeButton.Touch -= touchHandler;
                touchHandler = null;
            }
            // A null or non-InStoriesButton element gets no styling and no touch handler.
            if (customButton == null)
            {
                return;
            }

            if (Control != null)
            {
                // Long text is cut to the control's MaxLines and ends with an ellipsis.
                Control.Ellipsize = TextUtils.TruncateAt.End;
                Control.SetMaxLines(customButton.MaxLines);
            }

            // The handler closes over this element; the previous one is removed on element change.
            touchHandler = (sender, args) =>
            {
                // Handled is left false so the normal click handling still runs after the colour
                // change.
                args.Handled = false;

                if (args.Event.Action == MotionEventActions.Down)
                {

                    // On press the transparent variant turns black with white text. Other buttons
                    // turn grey C4C4C4 with white text.
                    if (customButton is InStoriesButtonTransparent)
                    {
                        customButton.BackgroundColor = Xamarin.Forms.Color.Black;
                        customButton.TextColor = Xamarin.Forms.Color.White;
                        customButton.BorderColor = Xamarin.Forms.Color.Black;
                        customButton.BorderWidth = 1;
                        customButton.CornerRadius = 4;
                        return;
                    }
                    customButton.BackgroundColor = Xamarin.Forms.Color.FromHex("C4C4C4");
                    customButton.TextColor = Xamarin.Forms.Color.White;
                    customButton.BorderColor = Xamarin.Forms.Color.FromHex("C4C4C4");
                    customButton.BorderWidth = 1;
                    customButton.CornerRadius = 4;
                }
                else
                {
                    // Only Down and Up change colours. Other actions, including Move and Cancel,
                    // leave the colours as they are.
                    if (args.Event.Action == MotionEventActions.Up)
                    {
                        // On release the transparent variant is set to the same grey that other
                        // buttons use while pressed.
                        if (customButton is InStoriesButtonTransparent)
                        {
                            customButton.BackgroundColor = Xamarin.Forms.Color.FromHex("C4C4C4");
                            customButton.TextColor = Xamarin.Forms.Color.White;
                            customButton.BorderColor = Xamarin.Forms.Color.FromHex("C4C4C4");
                            customButton.BorderWidth = 1;
                            customButton.CornerRadius = 4;
                            return;
                        }

                        // Other buttons are bound back to the SecondaryColor and PrimaryColor
                        // theme resources, so later theme changes reach them.
                        customButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryColor");
                        customButton.SetDynamicResource(Button.TextColorProperty, "PrimaryColor");
                        customButton.SetDynamicResource(Button.BorderColorProperty, "SecondaryColor");
                        customButton.BorderWidth = 1;
                        customButton.CornerRadius = 4;
                    }
                }
            };
            nativeButton.Touch += touchHandler;
        }

        #endregion

        /// <summary>
        /// Traps Xam backend events and updates the button appearance
        /// </summary>
        /// <param name="sender">View sending the change</param>
        /// <param name="e">Argument instance with event info</param>
        /// <filterpriority>1</filterpriority>
        /// <remarks>
        /// Classes in .NET can be derived from PropertyChangedEventArgs class which
        /// exchanges information about the changing property.
        /// </remarks>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            InStoriesButton btn = sender as InStoriesButton;

            base.OnElementPropertyChanged(sender, e);

            // A disabled button is painted directly on the native control: grey AEAEAE background
            // with white text.
            if (e.PropertyName == "IsEnabled" && !Control.Enabled)
            {
                Control.SetBackgroundColor(Color.FromHex("#AEAEAE").ToAndroid());
                Control.SetTextColor(Color.White.ToAndroid());
            }
            else
            {
                if (e.PropertyName == "IsEnabled" && Control.Enabled)
                {
                    // On re-enable the element is bound back to the theme resources, then the
                    // resolved colours are copied to the native control.
                    btn.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryColor");
                    btn.SetDynamicResource(Button.TextColorProperty, "PrimaryColor");
                    Control.SetBackgroundColor(btn.BackgroundColor.ToAndroid());
                    Control.SetTextColor(btn.TextColor.ToAndroid());
                }
            }

            // Because && binds tighter than ||, the check against 50 applies only to MinHeight
            // changes. Width and Text changes always trigger a new measurement.
            if (e.PropertyName == VisualElement.WidthProperty.PropertyName || e.PropertyName == Button.TextProperty.PropertyName
                || e.PropertyName == ButtonBase.MinHeightProperty.PropertyName && btn.MinHeight != 50)
            {
                // Adds 5 to the measured height. For example, a measurement of 38 gives 43, so a
                // MinHeight of 50 wins; a measurement of 60 gives 65, which is above 50 and
                // becomes HeightRequest.
                var textHeight = textMeter.MeasureTextSize(Control.Text, btn.Width, btn.FontSize, btn.FontFamily) + 5;
                btn.HeightRequest = btn.MinHeight < textHeight ? textHeight : btn.MinHeight;
            }
        }
    }
}
