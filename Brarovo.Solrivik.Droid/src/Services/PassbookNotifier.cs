/*
 * Pushes a passbook item to every QR home-screen widget by broadcasting an update intent to
 * QRWidgetProvider. UpdateWidget is the interface entry point and delegates to the static
 * UpdateQRWidget, which callers can also use directly.
 */
using Android.Appwidget;
using Android.Content;
using Android.Views;
using Brarovo.Solrivik.Droid.Widget;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Model;
using Java.Lang;
using Xamarin.Forms;
using Application = Android.App.Application;

namespace Brarovo.Solrivik.Droid.Services
{
    public class PassbookNotifier : INativePassbookNotifier
    {
        public void UpdateWidget(PassbookItem passbookItem)
        {
            UpdateQRWidget(passbookItem);
        }

        public static void UpdateQRWidget(PassbookItem passbookItem)
        {
            var context = Application.Context;
            // The provider's Java class makes the intent explicit, so only that receiver gets the
            // broadcast.
            var clazz = Class.FromType(typeof(QRWidgetProvider));

            Intent intent = new Intent(context, clazz);
            intent.SetAction(AppWidgetManager.ActionAppwidgetUpdate);

            // Ids of every placed instance of this widget; "appWidgetIds" is the value of
            // AppWidgetManager.EXTRA_APPWIDGET_IDS.
            int[] ids = AppWidgetManager.GetInstance(context).GetAppWidgetIds(new ComponentName(context, clazz));
            intent.PutExtra("appWidgetIds", ids);
            // The empty item sends action id 1 with null values; any other item sends action id 2
            // with its barcode, serial number and formatted expiration date. The (string)null
            // casts select PutExtra's string overload.
            if (passbookItem == PassbookItem.Empty)
            {
                intent.PutExtra("qr-action-id-key", 1);
                intent.PutExtra("qr-barcode-value-key", (string)null);
                intent.PutExtra("qr-serial-number-value-key", (string)null);                
                intent.PutExtra("qr-expiration-date-value-key", (string)null);
            }
            else
            {
                intent.PutExtra("qr-action-id-key", 2);
                intent.PutExtra("qr-barcode-value-key", passbookItem.BarCode);
                intent.PutExtra("qr-serial-number-value-key", passbookItem.SerialNumber);                
                intent.PutExtra("qr-expiration-date-value-key", passbookItem.ExpirationDateToString());
            }
            context.SendBroadcast(intent);
        }
    }
}
