/*
 * Customises the Plugin.Fingerprint dialog by adjusting the view the base class builds: it swaps
 * the icon, inserts a bold, centred 16 sp message and recolours the two buttons.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Droid.Views;
using Plugin.CurrentActivity;
using Plugin.Fingerprint.Dialog;
using Brarovo.Solrivik.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(InetFingerprintDialogFragment))]
namespace Brarovo.Solrivik.Droid.Views
{
    public class InetFingerprintDialogFragment : FingerprintDialogFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            LinearLayout contentGrid = view as LinearLayout;
            ImageView fingerprintIcon = (ImageView) view.FindViewById(Resource.Id.icon);
            fingerprintIcon.SetImageResource(Resource.Drawable.fingerprint_brarovo);

            // The TextView takes its context from CrossCurrentActivity's current activity rather
            // than from the inflater.
            TextView description = new TextView(CrossCurrentActivity.Current.Activity);
            description.SetText(Resource.String.fingerprint_message);
            description.SetTypeface(null, TypefaceStyle.Bold);
            description.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
            description.Gravity = GravityFlags.Center;

            // The base layout's root must be a LinearLayout; index 1 places the message directly
            // after its first child.
            contentGrid.AddView(description,1);

            Button usePasswordButton = (Button) view.FindViewById(Resource.Id.fingerprint_cancel);
            // Both buttons found by id get the same text colour.
            usePasswordButton.SetTextColor(Color.ParseColor("#0D47A1"));
            Button cancelButton = (Button)view.FindViewById(Resource.Id.fingerprint_use_password);
            cancelButton.SetTextColor(Color.ParseColor("#0D47A1"));

            return view;
        }
    }
}
