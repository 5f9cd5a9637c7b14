using System;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Brarovo.Solrivik.Comun.Controls;
using Java.Lang;
using Xamarin.Forms.Platform.Android;
using Math = System.Math;
using Android.Views.Animations;

namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Renderer del ZoomableView
    /// </summary>
    public class ZoomableViewRenderer : ViewRenderer<ZoomableView, ZoomableViewRenderer>
    {
        private Android.Graphics.PointF mInitialPinchMidPoint = new Android.Graphics.PointF();
        private Android.Graphics.PointF mCurrentMovementMidPoint = new Android.Graphics.PointF();
        private Android.Graphics.Point mTargetViewCords = new Android.Graphics.Point();
        private ScaleGestureDetector scaleDetector;
        private GestureDetector gestureDetector;

        /// <summary>
        /// Flag que indica que no se ha detectado
        /// doble toque
        /// </summary>
        const int STATE_IDLE = 0;

        /// <summary>
        /// Flag que indica que se ha detectado 
        /// un toque
        /// </summary>
        const int STATE_POINTER_DOWN = 1;

        /// <summary>
        /// Flag que indica que se ha detectado un
        /// doble toque
        /// </summary>
        const int STATE_ZOOMING = 2;

        /// <summary>
        /// Flag que indica que el doble toque se esta
        /// animando
        /// </summary>
        private bool animatingZoomEnding;

        /// <summary>
        /// Estado de los toques del elemento
        /// </summary>
        private int mState = STATE_IDLE;

        /// <summary>
        /// Referencia de la vista para la
        /// superposicion
        /// </summary>
        private Android.Views.View fakeNativeView;

        /// <summary>
        /// Referencia de la vista de zoom
        /// </summary>
        private Android.Views.View FakeNativeView
        {
            get
            {
                if (fakeNativeView is null)
                {
                    fakeNativeView = new Android.Views.View(Context);
                }
                return fakeNativeView;
            }
        }

        /// <summary>
        /// Identifica la vista sobre la que
        /// se aplicara el zoom
        /// </summary>
        public Android.Views.View TargetZoom
        {
            get { return Element?.ZoomTarget?.GetRenderer()?.View ?? FakeNativeView; }
        }

        /// <summary>
        /// Referencia a los elementos
        /// padres del elemento con zoom
        /// </summary>
        public Android.Views.View ParentTargetZoom
        {
            get { return (Android.Views.View)TargetZoom?.Parent; }
        }

        /// <summary>
        /// Constructor del parent que inicializa lo
        /// necesario
        /// </summary>
        /// <param name="context"></param>
        public ZoomableViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Inicialización del elemento
        /// </summary>
        /// <param name="e"></param>
        protected override void OnElementChanged(ElementChangedEventArgs<ZoomableView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                scaleDetector = new ScaleGestureDetector(Context, new ZoomScaleListener(this));
                gestureDetector = new GestureDetector(Context, new ZoomGestureListener(this));

                //se permite eventos de toque
                //sobre el elemento seleccionado
                e.NewElement.InputTransparent = true;
            }
        }

        /// <summary>
        /// Detecta el evento de toques del usuario
        /// </summary>
        /// <param name="e">
        /// Evento de Android de toque.
        /// </param>
        /// <returns></returns>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Three or more pointers and touches during the end-of-zoom animation are swallowed,
            // so the reset in EndZoomingView can finish before a new gesture starts.
            if (e.PointerCount > 2 || animatingZoomEnding) return true;
            // Both detectors see every event before the state machine runs, so scale and tap
            // callbacks fire in the same pass as the pan update.
            gestureDetector.OnTouchEvent(e);
            scaleDetector.OnTouchEvent(e);
            ManageMotionEvent(e);
            // Always returning true keeps the whole gesture stream on this renderer instead of
            // letting it reach child views.
            return true;
        }

        /// <summary>
        /// Inicializa los parámetros que manejan los toques
        /// internos del dispositivo
        /// </summary>
        /// <param name="e"></param>
        private void ManageMotionEvent(MotionEvent e)
        {
            // Masking strips the pointer index bits, so a second finger arrives as PointerDown
            // instead of a numbered action.
            var action = e.Action & MotionEventActions.Mask;
            switch (action)
            {
                case MotionEventActions.Down:
                case MotionEventActions.PointerDown:
                    switch (mState)
                    {
                        case STATE_IDLE:
                            mState = STATE_POINTER_DOWN;
                            break;
                        // A second pointer while one is already down is the only path into
                        // STATE_ZOOMING; the initial midpoint is captured here as the pan origin.
                        case STATE_POINTER_DOWN:
                            mState = STATE_ZOOMING;
                            MidPointOfEvent(mInitialPinchMidPoint, e);
                            //Inicia el zoom
                            StartZoomingView();
                            break;
                    }
                    break;
                case MotionEventActions.Move:
                    // Movement only pans the target while two fingers are zooming; single-finger
                    // drags are ignored.
                    if (mState != STATE_ZOOMING) break;
                    MidPointOfEvent(mCurrentMovementMidPoint, e);
                    // The target is placed at its start position plus the midpoint's travel, e.g.
                    // start (100,300), pinch from (200,400) to (230,380) puts it at (130,280).
                    mCurrentMovementMidPoint.X = mCurrentMovementMidPoint.X - mInitialPinchMidPoint.X;
                    mCurrentMovementMidPoint.Y = mCurrentMovementMidPoint.Y - mInitialPinchMidPoint.Y;
                    mCurrentMovementMidPoint.X = mCurrentMovementMidPoint.X + mTargetViewCords.X;
                    mCurrentMovementMidPoint.Y = mCurrentMovementMidPoint.Y + mTargetViewCords.Y;
                    TargetZoom?.SetX(mCurrentMovementMidPoint.X);
                    TargetZoom?.SetY(mCurrentMovementMidPoint.Y);
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                // Lifting any one of the two fingers ends the zoom, so the gesture never continues
                // with a single pointer.
                case MotionEventActions.PointerUp:
                    switch (mState)
                    {
                        case STATE_POINTER_DOWN:
                            mState = STATE_IDLE;
                            break;
                        case STATE_ZOOMING:
                            //Se finaliza el zoom
                            EndZoomingView();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Metodo para finalizar el zoom
        /// </summary>
        private void EndZoomingView()
        {
            // Set before the animation so DispatchTouchEvent drops input until the end action
            // clears it.
            animatingZoomEnding = true;
            TargetZoom?.Animate()?
                         .SetDuration(200)?
                         .X(mTargetViewCords.X)?
                         .Y(mTargetViewCords.Y)?
                         .ScaleX(1)?
                         .ScaleY(1)?
                         .SetInterpolator(new DecelerateInterpolator())?
                         .WithEndAction(new Runnable(() =>
                         {
                             // The end action restores idle state only after the view is back at
                             // its start position and scale 1.
                             mCurrentMovementMidPoint = new Android.Graphics.PointF();
                             mInitialPinchMidPoint = new Android.Graphics.PointF();
                             mState = STATE_IDLE;
                             animatingZoomEnding = false;
                             Element?.ZoomEnd();
                         }))?
                         .Start();
            if (ParentTargetZoom != null)
            {
                try
                {
                    // Fades the parent background to transparent white; if the background is not a
                    // ColorDrawable the cast yields null and the exception is swallowed, leaving
                    // the color unchanged.
                    ObjectAnimator colorAnimation =
                          ObjectAnimator.OfArgb(ParentTargetZoom,
                                                "backgroundColor",
                                                new int[]{(int)(ParentTargetZoom.Background as ColorDrawable).Color,
                                                (int)Color.Argb(0, 255, 255, 255) });
                    colorAnimation.SetDuration(200);
                    colorAnimation.Start();
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Metodo para iniciar el zoom
        /// </summary>
        private void StartZoomingView()
        {
            try
            {
                Element.PreZoomStart();
                // Get position of the view to zoom.
                var x1 = (float)Element.CurrentZoomTargetPosition.X * this.Resources.DisplayMetrics.Density;
                var y1 = (float)Element.CurrentZoomTargetPosition.Y * this.Resources.DisplayMetrics.Density;

                mTargetViewCords = new Android.Graphics.Point((int)x1, (int)y1);
                TargetZoom?.SetX(mTargetViewCords.X);
                TargetZoom?.SetY(mTargetViewCords.Y);

                // Stops every ancestor from intercepting the touch stream, so scroll containers do
                // not steal the pinch.
                DisableParentTouch(this.Parent);
                Element.ZoomStart();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Metodo de Android para obtener el punto
        /// donde empieza el toque
        /// </summary>
        /// <param name="point"></param>
        /// <param name="mEvent"></param>
        private void MidPointOfEvent(Android.Graphics.PointF point, MotionEvent mEvent)
        {
            // With other than two pointers the point is left unchanged.
            if (mEvent.PointerCount == 2)
            {
                var x = mEvent.GetX(0) + mEvent.GetX(1);
                var y = mEvent.GetY(0) + mEvent.GetY(1);

                point.Set(x / 2, y / 2);
            }
        }

        /// <summary>
        /// Deshabilita el comportamiento del elemento
        /// en el herarquia del árbol
        /// </summary>
        /// <param name="view">Vista del elemento</param>
        private void DisableParentTouch(Android.Views.IViewParent view)
        {
            // Recurses up to the root, calling every ancestor.
            view.RequestDisallowInterceptTouchEvent(true);
            if (view.Parent != null)
            {
                DisableParentTouch(view.Parent);
            }
        }
    }

    /// <summary>
    /// Escuchador del evento de zoom
    /// </summary>
    public class ZoomScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener
    {
        readonly ZoomableViewRenderer zoomableViewRenderer;

        private float mScaleFactor = 1.0f;

        public ZoomScaleListener(ZoomableViewRenderer zoomableViewRenderer) => this.zoomableViewRenderer = zoomableViewRenderer;

        internal ZoomScaleListener(System.IntPtr handle, Android.Runtime.JniHandleOwnership ownership)
            : base(handle, ownership) { }

        public override bool OnScale(ScaleGestureDetector detector)
        {
            // The factor is cumulative across OnScale calls and clamped to the element's
            // MinimumScale..MaximumScale range.
            mScaleFactor *= detector.ScaleFactor;
            mScaleFactor = (float)Math.Max(zoomableViewRenderer.Element.MinimumScale, Math.Min((double)mScaleFactor, zoomableViewRenderer.Element.MaximumScale));
            if (zoomableViewRenderer.TargetZoom != null)
            {
                zoomableViewRenderer.TargetZoom.ScaleX = mScaleFactor;
                zoomableViewRenderer.TargetZoom.ScaleY = mScaleFactor;
            }
            zoomableViewRenderer.Element.ZoomChanged(mScaleFactor);
            return true;
        }

        public override bool OnScaleBegin(ScaleGestureDetector detector)
        {
            if (zoomableViewRenderer.TargetZoom != null)
            {
                // The pivot follows the pinch focus so the content grows around the fingers.
                zoomableViewRenderer.TargetZoom.PivotX = (int)detector.FocusX;
                zoomableViewRenderer.TargetZoom.PivotY = (int)detector.FocusY;
            }
            return base.OnScaleBegin(detector);
        }

        public override void OnScaleEnd(ScaleGestureDetector detector)
        {
            // Resetting here makes each pinch start at scale 1, matching the reset to scale 1 in
            // EndZoomingView.
            mScaleFactor = 1.0f;
        }
    }
    /// <summary>
    /// Escuchador del evento de Toques
    /// </summary>
    public class ZoomGestureListener : GestureDetector.SimpleOnGestureListener
    {
        readonly ZoomableViewRenderer zoomableViewRenderer;

        public ZoomGestureListener(ZoomableViewRenderer zoomableViewRenderer) => this.zoomableViewRenderer = zoomableViewRenderer;

        internal ZoomGestureListener(System.IntPtr handle, Android.Runtime.JniHandleOwnership ownership)
            : base(handle, ownership) { }

        public override bool OnDoubleTap(MotionEvent e)
        {
            zoomableViewRenderer?.Element?.DoubleTap();
            return base.OnDoubleTap(e);
        }

        public override bool OnSingleTapConfirmed(MotionEvent e)
        {
            zoomableViewRenderer?.Element?.SingleTap();
            return base.OnSingleTapConfirmed(e);
        }
    }
}
