/*
 * Turns touches on a menu item into taps, long presses and drag-and-drop, and reports each outcome
 * to shared code through MessagingCenter. A touch down starts a 500 ms wait that, unless an
 * "ItemLongTappedCancel" message or a Cancel action stops it, starts an Android drag of the item.
 * A touch up sends that cancel message and then either "DragFinished" or, when the finger moved
 * little, "ItemTapped". During a drag, each item's drag handler reports the finger position in
 * density-independent units, and on drop it sends the dragged and target item ids. Handlers are
 * attached in OnElementChanged and detached there or in Dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Views.View;

[assembly: ExportRenderer(typeof(MenuItemContentView), typeof(MenuUserInteractionDetectorRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Clase para manejar eventos de arrastre del control de Menu Principal
    /// </summary>
    public class MenuUserInteractionDetectorRenderer : ViewRenderer
    {
        private static readonly Logger log = Brarovo.Solrivik.Comun.LoggerFactory.GetLogger(typeof(MenuUserInteractionDetectorRenderer));
        
        /// <summary>
        /// Compared separately on each axis against raw event coordinates in pixels, not
        /// density-independent units.
        /// </summary>
        private const float TAP_BOUNDS_LIMIT = 50f;
        /// <summary>
        /// Created anew on each touch down and cancelled by OnLongTapCancel; it is the only link
        /// between a pending long-press wait and the code that stops it.
        /// </summary>
        private CancellationTokenSource tokenSource;
        private Task task;
         
        /// <summary>
        /// Position of the last touch down in view-local pixels, read back by IsTapInBounds on
        /// touch up.
        /// </summary>
        private float startX, startY;

        public MenuUserInteractionDetectorRenderer()
        {
        }

        public MenuUserInteractionDetectorRenderer(IntPtr handle, JniHandleOwnership transfer)
        {
            log.WriteLine("Warning - MenuUserInteractionDetectorRenderer::ctor(IntPtr,JniHandleOwnership) called");
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            var item = Element as MenuItemContentView;
            if (e.NewElement != null)
            {
                ViewGroup.Touch += ItemTouch;
                ViewGroup.Drag += ItemDragged;

                // Se captura un evento en caso de que el parente provea la necesidad de cancelar la
                // acción de arrastre por medio de interceptación de eventos
                RequestDisallowInterceptTouchEvent(ViewGroup, true);

                // Se alimenta el evento que se delega del contenedor global que finaliza el arrastre
                // bajo cierta circunstancia como el scroll ó calendario.
                Xamarin.Forms.MessagingCenter.Subscribe<MenuItemContentView>(this, "ItemLongTappedCancel", (sender) =>
                {
                    // The subscription does not filter by sender, so every subscribed renderer
                    // cancels its own pending long press whenever any item sends this message.
                    this.OnLongTapCancel(sender);
                });
            }

            if (e.OldElement != null)
            {
                ViewGroup.Touch -= ItemTouch;
                ViewGroup.Drag -= ItemDragged;
                RequestDisallowInterceptTouchEvent(ViewGroup, false);
                Xamarin.Forms.MessagingCenter.Unsubscribe<MenuItemContentView>(this, "ItemLongTappedCancel");
            }
        }

        private void RequestDisallowInterceptTouchEvent(IViewParent view, bool disallowIntercept)
        {
            // Walks up the whole ancestor chain: each parent is told, then becomes the start of
            // the next call, ending at the first view whose Parent is null.
            if (view.Parent != null)
            {
                view.Parent.RequestDisallowInterceptTouchEvent(disallowIntercept);
                RequestDisallowInterceptTouchEvent(view.Parent, disallowIntercept);
            }
        }
        /// <summary>
        /// Manejador de cancelación de eventos para el control
        /// </summary>
        public override bool OnInterceptHoverEvent(MotionEvent e)
        {
            return true;
        }
        /// <summary>
        /// Manejador de cancelación de toques para el control
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // Returning true makes this view group take touches before its children, so the Touch
            // handler sees the gesture even when it starts on a child.
            return true;
        }

        /// <summary>
        /// Manejador de eventos de toque al elemento
        /// </summary>
        /// <param name="sender">Objeto que manda el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private async void ItemTouch(object sender, TouchEventArgs e)
        {
            var events = e.Event.Action;
            switch (events)
            {
                case MotionEventActions.Down:
                    this.startX = e.Event.GetX();
                    this.startY = e.Event.GetY();
                    // The new source replaces the previous one, so a later OnLongTapCancel reaches
                    // only the wait started by the latest touch down.
                    tokenSource = new CancellationTokenSource();
                    var ct = tokenSource.Token;
                    task = WaitForLongTapTask(sender, ct);
                    // operation got canceled and do nothing
                    try
                    {
                        // Cancellation surfaces here as an OperationCanceledException
                        // (TaskCanceledException derives from it) and is swallowed, so a cancelled
                        // long press ends quietly.
                        await task;
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (OperationCanceledException)
                    {
                    }

                    break;

                case MotionEventActions.Up:
                    // Sent before choosing between tap and drag end, so any pending long-press
                    // wait, including this item's, is cancelled on lift.
                    MessagingCenter.Send((Element as MenuItemContentView), "ItemLongTappedCancel");
                    if (Element is MenuItemContentView)
                    {
                        // A lift during a drag ends the drag instead of counting as a tap, however
                        // far the finger moved.
                        if ((Element as MenuItemContentView).IsDragging)
                        {
                            MessagingCenter.Send((Element as MenuItemContentView), "DragFinished", new MenuDragMessage());
                        }
                        else if (IsTapInBounds(e))
                        {
                            MessagingCenter.Send((Element as MenuItemContentView), "ItemTapped");
                        }
                    }
                    break;

                case MotionEventActions.Cancel:
                    OnLongTapCancel(sender);
                    break;
            }
        }

        /// <summary>
        /// Comprueba si el toque terminó dentro de los límites de un tap
        /// </summary>
        private bool IsTapInBounds(TouchEventArgs e)
        {
            // Example: down at (100, 100) and up at (130, 140) gives offsets 30 and 40, both under
            // 50, so it is a tap; up at (100, 160) is 60 off vertically and is not.
            return Math.Abs(e.Event.GetX() - startX) < TAP_BOUNDS_LIMIT &&
                                Math.Abs(e.Event.GetY() - startY) < TAP_BOUNDS_LIMIT;
        }

        /// <summary>
        /// Tarea de espera para detectar si el tiempo de pulsación es larga
        /// </summary>
        private async Task WaitForLongTapTask(object sender, CancellationToken ct)
        {
            // The delay is not given the token, so cancellation is only noticed once the full 500
            // ms has passed.
            await Task.Delay(500);
            // When cancelled, ThrowIfCancellationRequested throws OperationCanceledException to
            // the awaiting ItemTouch, so the return after it is never reached.
            if (ct.IsCancellationRequested)
            {
                // another task requested cancel
                // the exception will be marshaled by Task library
                // when you await the task
                ct.ThrowIfCancellationRequested();
                return;
            }
            var item = Element as MenuItemContentView;
            // Root items never start a drag on long press.
            if (item != null && !item.IsRoot)
            {
                OnLongClick(item);
            }
        }

        private void OnLongTapCancel(object sender)
        {
            if (tokenSource != null)
            {
                tokenSource.Cancel(); 
            }
        }

        /// <summary>
        /// Función que crea el comienzo del arrastre
        /// </summary>
        private void OnLongClick(MenuItemContentView sender)
        {
            if (sender.MenuItemId != 0 && sender.MenuItemId == (Element as MenuItemContentView).MenuItemId)
            {
                // The clip carries the dragged item's id as text; the item it is dropped on reads
                // it back in ItemDragged and sends it as Item1.
                ClipData data = ClipData.NewPlainText(string.Empty, sender.MenuItemId.ToString());
                // Esconde el fondo superior del menú al realizar el arrastre para evitar el doble efecto
                double prevOpacity = sender.OpacityLayerView.Opacity;
                // The dimming and the shown background are reverted right after the drag starts,
                // so only the shadow that the system draws from ViewGroup during the start call
                // captures them.
                sender.OpacityLayerView.Opacity = 0.50;
                Grid parentView = sender.Content as Grid;
                // The element's Content must be a Grid whose first child is the drag background
                // view.
                Xamarin.Forms.View dragBackground = parentView.Children[0];
                dragBackground.IsVisible = true;

                sender.DrawBackground = true;

                // Se envía el contenido completo del control en formato de vista
                if ((int)Build.VERSION.SdkInt >= 24)
                {
                    // StartDragAndDrop exists from API level 24; older versions use StartDrag with
                    // the same arguments.
                    ViewGroup.StartDragAndDrop(data, new DragShadowBuilder(this.ViewGroup), null, 0);
                }
                else
                {
                    ViewGroup.StartDrag(data, new DragShadowBuilder(this.ViewGroup), null, 0);
                }

                int[] location = new int[2];
                this.ViewGroup.GetLocationOnScreen(location);

                // Screen location is in pixels and is divided by density for Forms units; for
                // example, 300 px at density 2 gives 150.
                var density = this.Context.Resources.DisplayMetrics.Density;

                sender.OpacityLayerView.Opacity = prevOpacity;
                sender.DrawBackground = false;
                dragBackground.SetBinding(VisualElement.IsVisibleProperty, nameof(MenuItemContentView.DrawBackground));

                // Se vibra el dispositivo de manera leve por un instante corto
                Vibrator v = (Vibrator)Android.App.Application.Context.GetSystemService(Context.VibratorService);
                v.Vibrate(150);
                if (Element is MenuItemContentView)
                {
                    (Element as MenuItemContentView).IsDragging = true;
                }
                MessagingCenter.Send(sender, "DragStarted", new MenuDragMessage() { ViewPosition = new Xamarin.Forms.Point(location[0] / density, location[1] / density) });
                return;
            }
        }

        /// <summary>
        /// Evento de arrastre del elemento
        /// </summary>
        /// <param name="sender">Objeto que manda el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private async void ItemDragged(object sender, DragEventArgs e)
        {
            var evento = e.Event;
            var clipData = e.Event.ClipData?.GetItemAt(0)?.Text;
            switch (evento.Action)
            {
                case DragAction.Ended:
                    // Ended reaches every view that accepted the drag, so each one resets its own
                    // element and sends DragFinished after a 10 ms pause.
                    await Task.Delay(10);
                    if (Element is MenuItemContentView)
                    {
                        (Element as MenuItemContentView).IsDragging = false;
                        MessagingCenter.Send((Element as MenuItemContentView), "DragFinished", new MenuDragMessage());
                    }

                    break;
                case DragAction.Started:
                    // Returning true for Started is what registers this view to receive the later
                    // Entered, Location, Drop and Ended events of this drag.
                    e.Handled = true;
                    break;
                case DragAction.Entered:
                case DragAction.Exited:
                case DragAction.Location:
                    float density = this.Context.Resources.DisplayMetrics.Density;
                    int[] location = new int[2];
                    this.ViewGroup.GetLocationOnScreen(location);
                    if (Element is MenuItemContentView)
                    {
                        (Element as MenuItemContentView).IsDragging = false;
                        // Finger position adds the event's view-local coordinates to the view's
                        // screen origin. For example, origin (200, 400) px and event (50, 20) px
                        // at density 2 give ViewPosition (100, 200) and FingerPosition (125, 210).
                        MessagingCenter.Send((Element as MenuItemContentView), "MenuDragEntered",
                            new MenuDragMessage
                            {
                                MenuItemId = (Element as MenuItemContentView).MenuItemId,
                                ViewPosition = new Xamarin.Forms.Point(location[0] / density, location[1] / density), 
                                FingerPosition = new Xamarin.Forms.Point((location[0] / density) + (evento.GetX() / density), (location[1] / density) + (evento.GetY() / density))
                            }
                        );
                    }
                    break;
                case DragAction.Drop:
                    e.Handled = true;
                    if (Element is MenuItemContentView)
                    {
                        (Element as MenuItemContentView).IsDragging = false;
                        // Item1 is the dragged item's id text from the clip, or null if there is
                        // no clip, and Item2 is the id of the item dropped on.
                        MessagingCenter.Send((Element as MenuItemContentView), "DragFinished",
                            new MenuDragMessage
                            {
                                Item1 = clipData,
                                Item2 = (Element as MenuItemContentView).MenuItemId
                            }
                        );
                    }
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Repeats the OldElement cleanup, so handlers and the message subscription are
                // removed even when the renderer is disposed without an element change.
                ViewGroup.Touch -= ItemTouch;
                ViewGroup.Drag -= ItemDragged;
                RequestDisallowInterceptTouchEvent(ViewGroup, false);
                Xamarin.Forms.MessagingCenter.Unsubscribe<MenuItemContentView>(this, "ItemLongTappedCancel");
            }
            base.Dispose(disposing);
        }
    }
}
