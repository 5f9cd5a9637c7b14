using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MenuItemGridContainer), typeof(MenuItemGridContainerRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Clase para manejar eventos de arrastre de un control antes del evento de arrastre
    /// </summary>
    public class MenuItemGridContainerRenderer : ViewRenderer
    {
        /// <summary>
        /// Renders the grid that holds the menu tiles. It rebroadcasts the finger position while a
        /// drag passes over the grid.
        /// </summary>
        private static readonly Logger log = Brarovo.Solrivik.Comun.LoggerFactory.GetLogger(typeof(MenuItemGridContainerRenderer));

        public MenuItemGridContainerRenderer()
        {
        }

        /// <summary>
        /// Constructor used when Java recreates the managed peer. It only logs.
        /// </summary>
        public MenuItemGridContainerRenderer(IntPtr handle, JniHandleOwnership transfer)
        {
            log.WriteLine("Warning - MenuItemGridContainerRenderer::ctor(IntPtr,JniHandleOwnership) called");
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            // Subscribe to the new element and unsubscribe from the old one, so a single handler
            // stays attached.
            if (e.NewElement != null)
            {
                ViewGroup.Drag += ItemDragged;
            }

            if (e.OldElement != null)
            {
                ViewGroup.Drag -= ItemDragged;
            }
        }

        /// <summary>
        /// Manejador de arrastre que captura la posición del item del menú por colisiones para dar flujo
        /// necesario a la acción de arrastre
        /// </summary>
        /// <param name="sender">Objeto que manda el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void ItemDragged(object sender, DragEventArgs e)
        {
            var evento = e.Event;
            var accion = e.Event.Action;
            // Only Location and Entered events are forwarded; other drag actions are ignored.
            if(accion == DragAction.Location || accion == DragAction.Entered)
            {
                float density = this.Context.Resources.DisplayMetrics.Density;
                // Converts pixels to device-independent units by dividing by density. For example,
                // 300px at density 2 becomes 150.
                var eventPosition = new Xamarin.Forms.Point(evento.GetX() / density, evento.GetY() / density);
                // The position is relative to this grid, not the screen. A new MenuItemContentView
                // is created only to serve as the message sender type.
                Xamarin.Forms.MessagingCenter.Send<MenuItemContentView, MenuDragMessage>(
                    new MenuItemContentView(),
                    "MenuDragExited",
                    new MenuDragMessage
                    {
                        FingerPosition = eventPosition
                    }
                );
            }
        }
    }
}
