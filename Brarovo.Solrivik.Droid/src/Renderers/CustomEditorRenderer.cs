/*
 * Android editor renderer for BorderlessEditor that forwards native focus changes to the shared
 * control and announces keyboard show or hide. The handler is attached to the native control when
 * an element arrives and detached when one leaves. Each focus change calls OnFocusedChange and
 * then broadcasts an array holding a bottom-margin flag and a KeyboardStatus.
 */
using Android.Content;
using Android.Views;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BorderlessEditor), typeof(CustomEditorRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Custom Editor Renderer
    /// </summary>
    public class CustomEditorRenderer : EditorRenderer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        public CustomEditorRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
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
            // Defaults to true, so an editor that is not a BorderlessEditor still asks for the
            // bottom margin.
            var addBottomMarginToScroll = true;
            if (Element is BorderlessEditor borderlessEditor)
            {
                borderlessEditor.OnFocusedChange(Element, new FocusEventArgs(Element, e.HasFocus));
            }

            if (Element is BorderlessEditor editor)
            {
                // An editor inside a scroll view sends false.
                addBottomMarginToScroll = !editor.IsInsideAScrollView;
            }

            var statusKeyboard = (e is { HasFocus: true } ? KeyboardStatus.ShowKeyboard : KeyboardStatus.HideKeyboard);
            // Receivers read this by position: index 0 is the bool, index 1 the KeyboardStatus.
            var message = new object[]
            {
                addBottomMarginToScroll,
                statusKeyboard
            };
            MessagingCenter.Send(Xamarin.Forms.Application.Current, "MESSAGING_CENTER_ANDROID_KEYBOARD", message);
        }
    }
}
