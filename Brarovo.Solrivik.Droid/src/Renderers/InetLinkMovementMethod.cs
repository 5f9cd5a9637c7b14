/*
 * Handles taps on links inside an Android TextView. When a finger lifts, it maps the touch point
 * to a character offset and looks for a URLSpan there. For an absolute URI it either runs an app
 * action registered with the URI service, or navigates using properties built from the URL and the
 * hosting label's source route. Every other case goes to the base LinkMovementMethod. One lazily
 * created instance is shared, and the service is fetched once through DependencyService when that
 * instance is built.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Droid.Renderers;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;
using Point = Android.Graphics.Point;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class InetLinkMovementMethod : LinkMovementMethod
    {
        /// <summary>
        /// Resolved at construction, so the service must be registered before Instance is first
        /// read.
        /// </summary>
        readonly IActionableUriService actionableUriService = DependencyService.Get<IActionableUriService>();

        private static InetLinkMovementMethod instance;

        public static InetLinkMovementMethod Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InetLinkMovementMethod();
                }
                return instance;
            }
        }

        public override bool OnTouchEvent(TextView widget, ISpannable buffer, MotionEvent e)
        {
            // Only the finger lift acts; down and move events go straight to the base class.
            if (e != null && e.Action == MotionEventActions.Up)
            {
                var pressedArea = GetPressedArea(widget, e);
                var pos = GetTextPosition(widget, pressedArea);

                if (buffer != null)
                {
                    // With start equal to end, GetSpans returns the spans covering that single
                    // offset.
                    var start = pos;
                    var end = pos;
                    var link = buffer.GetSpans(start, end, Java.Lang.Class.FromType(typeof(URLSpan))).Cast<URLSpan>().ToArray();

                    // If several link spans overlap the offset, only the first is used.
                    if (link != null && link.Any())
                    {
                        var strLink = link[0].URL;

                        // Returns false without calling the base handler.
                        if (strLink == null)
                            return false;

                        // Relative or unparsable URLs fall through to the base handler.
                        if (Uri.TryCreate(strLink, UriKind.Absolute, out Uri parsedUri))
                        {
                            if (this.actionableUriService.ContainsAppAction(parsedUri))
                            {
                                this.actionableUriService.ExecuteAppAction(parsedUri);
                                return true;
                            }
                            else
                            {
                                string sourcePath = null;

                                var parent = widget.Parent as View;
                                if (parent != null)
                                {
                                    // The source route is set only when the parent is a Label
                                    // renderer whose element is HtmlLabelContent; otherwise it
                                    // stays null.
                                    sourcePath = (parent as VisualElementRenderer<Label>)?.Element is HtmlLabelContent phc ? phc.SourceRoute : null;
                                }

                                var navigationProperties = NavigationPropertiesUtils.GetDefaultNavigationPropertiesFromUrl(strLink, sourcePath);

                                // The task is not awaited, so the tap is reported as handled
                                // immediately.
                                NavigationServiceFacade.NavigateAsync(navigationProperties);

                                return true;
                            }
                        }
                    }
                }
            }
            return base.OnTouchEvent(widget, buffer, e);
        }

        private Point GetPressedArea(TextView widget, MotionEvent e)
        {
            int x = (int)e.GetX();
            int y = (int)e.GetY();

            // Converts view coordinates to layout coordinates; for example, a touch at x=120 with
            // padding 16 and no scroll gives 104.
            x -= widget.TotalPaddingLeft;
            y -= widget.TotalPaddingTop;

            x += widget.ScrollX;
            y += widget.ScrollY;

            return new Point(x, y);
        }

        private int GetTextPosition(TextView widget, Point position)
        {
            var layout = widget.Layout;
            // Picks the line from y, then the nearest character offset on that line from x.
            var line = layout.GetLineForVertical(position.Y);
            var offset = layout.GetOffsetForHorizontal(line, position.X);

            return offset;
        }
    }
}
