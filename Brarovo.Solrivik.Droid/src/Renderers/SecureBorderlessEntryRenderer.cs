/*
 * Blocks text selection and the copy and paste menu on Entry controls. It installs an action-mode
 * callback that refuses to create a menu, and it turns off long-click.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Renderers
{
  public class SecureBorderlessEntryRenderer : EntryRenderer
  {
    #region "Construtor"

    public SecureBorderlessEntryRenderer(Context context) : base(context)
    {
    }

    #endregion

    #region "EventosRenderer"

    protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry> e)
    {
      base.OnElementChanged(e);

      // Control stays null until the base renderer has created the native EditText, so
      // configuration is skipped in that case.
      if (base.Control != null)
      {
        base.Control.CustomSelectionActionModeCallback = (ActionMode.ICallback) new SecureBorderlessEntryRenderer.Callback();
        // A long press would otherwise start text selection.
        base.Control.LongClickable = false;
      }
    }

    #endregion

    #region "Clases Privadas"

    /// <summary>
    /// OnCreateActionMode returns false, which cancels the selection action mode before any menu is
    /// shown; the other callbacks do nothing.
    /// </summary>
    public class Callback : Java.Lang.Object, ActionMode.ICallback
    {
      public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
      {
        return false;
      }

      public bool OnCreateActionMode(ActionMode mode, IMenu menu)
      {
        return false;
      }

      public void OnDestroyActionMode(ActionMode mode)
      {
      }

      public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
      {
        return false;
      }
    }

    #endregion
  }
}
