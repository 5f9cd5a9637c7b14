using System;
using Android.Content;
using Android.Runtime;
using Xamarin.Forms.Platform.Android.FastRenderers;

namespace Brarovo.Solrivik.Droid.Renderers
{
  /// <summary>
  /// Renderer rápido de Label para las etiquetas en negrita
  /// </summary>
  public class InetLabelBoldRenderer : LabelRenderer
  {
    /// <summary>
    /// The Context constructor is the one Xamarin.Forms uses; the others carry Obsolete.
    /// </summary>
    [Obsolete]
    public InetLabelBoldRenderer()
    {
    }

    /// <summary>
    /// Constructor used by the Android runtime to wrap an existing Java peer.
    /// </summary>
    [Obsolete]
    public InetLabelBoldRenderer(IntPtr handle, JniHandleOwnership transfer) : this()
    {
    }

    public InetLabelBoldRenderer(Context context) : base(context)
    {
    }
  }
}
