/*
 * Applies a FlowListView's ScrollEnabled flag to its native ListView's nested scrolling and
 * vertical scroll bar, once at attach; errors are logged rather than thrown.
 */
using System;
using Android.OS;
using Android.Widget;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Effects
{
    public class ScrollEnabledEffect: PlatformEffect
    {
        readonly Logger log = LoggerFactory.GetLogger(typeof(ScrollEnabledEffect));

        protected override void OnAttached()
        {
            try
            {
                FlowListView mainListView = Element as FlowListView;
                if (mainListView != null)
                {
                    ListView nativeControl = Control as ListView;

                    // On Listview, disable scroll when expanding cell: https://bugzilla.xamarin.com/show_bug.cgi?id=39788
                    if (nativeControl != null)
                    {
                        // The flag is read only here, so a later change to ScrollEnabled has no
                        // effect unless the effect is attached again. Elements that are not a
                        // FlowListView, and controls that are not a ListView, are skipped.
                        nativeControl.NestedScrollingEnabled = mainListView.ScrollEnabled;
                        nativeControl.VerticalScrollBarEnabled = mainListView.ScrollEnabled;
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine("Cannot set property on attached control. Error: " + ex.Message);
            }
        }

        protected override void OnDetached()
        {
            // Nothing is done here
        }
    }
}
