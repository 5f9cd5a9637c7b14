/*
 * Extends the placeholder editor renderer so shared code can read and move the cursor of the
 * native field. On attach it hooks focus changes and gives the element two delegates: one returns
 * SelectionStart, the other sets the selection on the main thread. It also installs a click
 * listener that reports cursor changes. Focus changes are forwarded to the element and broadcast
 * as a keyboard message with the bottom-margin flag set to true.
 */
using Android.Content;
using Android.Views;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Droid.Renderers;
using Brarovo.Solrivik.Droid.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(InStoriesPlaceholderEditor), typeof(InStoriesPlaceholderEditorRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class InStoriesPlaceholderEditorRenderer : PlaceholderEditorRenderer, IUnfocusableView
    {
        public bool IsUnfocusable
        {
            // False while no element is attached; the cast assumes the registered
            // InStoriesPlaceholderEditor.
            get => Element != null && ((InStoriesPlaceholderEditor)Element).IsUnfocusable;
        }

        private bool isDisposing;

        protected override void Dispose(bool disposing)
        {
            // Recorded before base disposal so the CursorPosition delegate returns 0 from then on
            // instead of reading the native control.
            isDisposing = disposing;
            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            
            if (e.OldElement != null && Control != null)
            {
                Control.FocusChange -= Control_FocusChange;
            }
            if (e.NewElement != null)
            {
                if (Control != null)
                {
                    Control.FocusChange += Control_FocusChange;
                }
                ((InStoriesPlaceholderEditor)e.NewElement).CursorPosition = () => isDisposing || Control is null ? 0 : Control.SelectionStart;

                ((InStoriesPlaceholderEditor)e.NewElement).SetCursorPosition = (position) =>
                {
                    // The selection is applied later on the UI thread, when Control may already be
                    // gone, hence the null check.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Control?.SetSelection(position);
                    });
                };
                Control?.SetOnClickListener(new InStoriesPlaceholderEditorClickListener((InStoriesPlaceholderEditor)e.NewElement));    
            }
        }

        private void Control_FocusChange(object sender, FocusChangeEventArgs e)
        {
            //We check if the element is Borderless Entry to also send the event for OnFocusedChangeEvents
            if (Element is InStoriesPlaceholderEditor inStoriesPlaceholderEditor)
            {
                inStoriesPlaceholderEditor.OnFocusedChange(Element, new FocusEventArgs(Element, e.HasFocus));
            }

            var statusKeyboard = (e != null && e.HasFocus ? KeyboardStatus.ShowKeyboard : KeyboardStatus.HideKeyboard);
            // Index 0 is the bottom-margin flag, index 1 the KeyboardStatus.
            var mensaje = new object[]
            {
                true,
                statusKeyboard
            };
            //Utilizamos MessagingCenter para lanzar un evento en la pagina que ha utilizado este control para que pueda modificar su layout.
            MessagingCenter.Send(Xamarin.Forms.Application.Current, "MESSAGING_CENTER_ANDROID_KEYBOARD", mensaje);
        }
    }

}
