/*
 * Recolors the native button whenever its IsEnabled property changes. The native control's Enabled
 * state, read after the base renderer has handled the change, decides between the disabled and
 * enabled color pairs.
 */
using System.ComponentModel;

using Android.Content;
using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Resources.Resx;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(WeShareButton), typeof(WeShareButtonRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
  public class WeShareButtonRenderer : ButtonRenderer
  {
    /// <summary>
    /// Adds nothing to the base, so colors are only set on a later IsEnabled change and the first
    /// look is the base renderer's.
    /// </summary>
    protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
    {
        base.OnElementChanged(e);
    }

    protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // The base runs first so that Control.Enabled can be read as the state after the change.
        base.OnElementPropertyChanged(sender, e);

      if (e.PropertyName == "IsEnabled" && !Control.Enabled)
      {
          Control.SetBackgroundColor(Color.FromHex("#EAEAEA").ToAndroid());
          Control.SetTextColor(Color.FromHex("#5A5A5A").ToAndroid());
      }
      else
      if(e.PropertyName == "IsEnabled" && Control.Enabled)
      {
          // Enabled look: a different background with black text.
          Control.SetBackgroundColor(Color.FromHex("#DADADA").ToAndroid());
          Control.SetTextColor(Color.Black.ToAndroid());
      }
     
    }
}
}
