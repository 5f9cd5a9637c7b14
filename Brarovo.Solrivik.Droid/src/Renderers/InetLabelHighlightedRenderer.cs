/*
 * Registers a label renderer for InetLabelHighlighted on Android. Both overrides only call the
 * base LabelRenderer, so the control is drawn and updated exactly like a standard Label.
 */
using Android.Content;
using Android.Webkit;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(InetLabelHighlighted), typeof(InetLabelHighlightedRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Inet Label Highlighted Renderer
    /// </summary>
    public class InetLabelHighlightedRenderer : LabelRenderer
    {
        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="context"></param>
        public InetLabelHighlightedRenderer(Context context) : base(context) { }

        /// <summary>
        /// On Element Changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
        }

        /// <summary>
        /// Property changes such as Text or TextColor are applied by the base renderer; nothing
        /// here reacts to them.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }
       
    }
}
