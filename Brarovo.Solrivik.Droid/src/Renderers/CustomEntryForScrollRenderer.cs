using Android.Content;
using Android.Views;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(InetSearchForScrollEntry), typeof(CustomEntryForScrollRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Custom Entry For Scroll Renderer
    /// </summary>
    public class CustomEntryForScrollRenderer : EntryRenderer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        public CustomEntryForScrollRenderer(Context context) : base(context) { }

        /// <summary>
        /// Moves the focus handler from the old control to the new one, so a reused control is
        /// never subscribed twice.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (e != null && e.OldElement != null)
            {
                Control.FocusChange -= Control_FocusChange;
            }

            if (e != null && e.NewElement != null)
            {
                Control.FocusChange += Control_FocusChange;
            }
        }

        /// <summary>
        /// Handle Focus Change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Control_FocusChange(object sender, FocusChangeEventArgs e)
        {
            //We check if the element is BorderlessEntry to also send the event for OnFocusedChangeEvents
            if (Element is InetSearchForScrollEntry inetSearchForScrollEntry)
            {
                // Forwards the native focus change to the Forms element before the keyboard
                // message goes out.
                inetSearchForScrollEntry.OnFocusedChange(Element, new FocusEventArgs(Element, e.HasFocus));
            }

            var statusKeyboard = (e != null && e.HasFocus ? KeyboardStatus.ShowKeyboard : KeyboardStatus.HideKeyboard);
            // The first value is always false: this entry never asks for a bottom margin. The
            // stories editor always sends true, and BorderlessEditor decides from
            // IsInsideAScrollView.
            var mensaje = new object[]
            {
                false,
                statusKeyboard
            };
            //Utilizamos MessagingCenter para lanzar un evento en la pagina que ha utilizado este control para que pueda modificar su layout.
            MessagingCenter.Send(Xamarin.Forms.Application.Current, "MESSAGING_CENTER_ANDROID_KEYBOARD", mensaje);
        }
    }
}
