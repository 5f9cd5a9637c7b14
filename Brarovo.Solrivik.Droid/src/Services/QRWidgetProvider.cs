/*
 * Home-screen widget that shows the passbook's QR code. OnReceive copies the action id, barcode
 * and expiration date from each broadcast into fields, and the base class then dispatches update
 * broadcasts to OnUpdate. OnUpdate uses those fields to choose an action: reload from the passbook
 * service, with or without a server update; clear the image; or draw a barcode passed in the
 * intent. Every path ends in UpdateQRWidgetImage, which rebuilds the whole RemoteViews, renders
 * the QR code with ZXing, and re-registers the tap that sends an ActionUpdate broadcast back here.
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Services;
using Java.Lang;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Common;
using ZXing.Mobile;
using Exception = System.Exception;
using Log = Android.Util.Log;

namespace Brarovo.Solrivik.Droid.Services
{
    [BroadcastReceiver(Label = "INET QR")]
    [IntentFilter(new[] { Android.Appwidget.AppWidgetManager.ActionAppwidgetUpdate })]
    [MetaData("android.appwidget.provider",
               Resource = "@xml/qr_widget_provider")]
    public class QRWidgetProvider : AppWidgetProvider
    {
        // These action codes travel in the ExtraActionId extra, and OnUpdate switches on them.
        private const int ActionUpdate = 0;
        private const int ActionRemove = 1;
        private const int ActionUpdateQR = 2;
        private const int ActionRefresh = 3;

        private const string ExtraActionId = "qr-action-id-key";
        private const string ExtraBarcodeValue = "qr-barcode-value-key";
        private const string ExtraExpirationDateValue = "qr-expiration-date-value-key";

        // Per-broadcast state set in OnReceive just before base.OnReceive dispatches to OnUpdate;
        // the switch reads actionId before any await.
        private int actionId;
        private string? barCode;
        private string? expirationDate;

        public override async void OnUpdate(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            base.OnUpdate(context, appWidgetManager, appWidgetIds);

            // Keeps the broadcast alive until the awaited work below has finished.
            var pendingResult = GoAsync();

            // Forms is initialised before the switch because UpdateQRWidgetAsync resolves a
            // service through DependencyService.
            Forms.Init(context, null);

            // An unknown action id leaves the widget unchanged, but the pending result below is
            // still finished.
            switch (actionId)
            {
                case ActionUpdate:
                    await UpdateQRWidgetAsync(true, context, appWidgetManager, appWidgetIds);
                    break;

                case ActionRemove:
                    RemoveQRWidget(context, appWidgetManager, appWidgetIds);
                    break;

                case ActionUpdateQR:
                    UpdateQRWidget(barCode, expirationDate, context, appWidgetManager, appWidgetIds);
                    break;

                case ActionRefresh:
                    await UpdateQRWidgetAsync(false, context, appWidgetManager, appWidgetIds);
                    break;
            }

            pendingResult.Finish();
        }

        public override void OnEnabled(Context context)
        {
            base.OnEnabled(context);
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // A broadcast without the action extra, such as a periodic system update, defaults to
            // ActionRefresh, which redraws from the stored pass without calling
            // UpdatePassbookAsync.
            actionId = intent.GetIntExtra(ExtraActionId, ActionRefresh);
            barCode = intent.GetStringExtra(ExtraBarcodeValue);
            expirationDate = intent.GetStringExtra(ExtraExpirationDateValue);

            base.OnReceive(context, intent);
        }

        // Shows the reloading spinner and loads the pass for the stored serial number; when
        // updatePassbook is true, it then replaces that pass with UpdatePassbookAsync's result.
        // Errors are only logged, and the finally block always redraws. If the update throws, the
        // pass read first is still shown; if the first read fails, the empty state is shown.
        private async Task UpdateQRWidgetAsync(bool updatePassbook, Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            PassbookItem passbookItem = PassbookItem.Empty;
            try
            {
                PlatformService platformService = DependencyService.Resolve<Comun.Services.IPlatformService>() as PlatformService;
                platformService.AppContext = context;

                SetUpdatingState(context, appWidgetManager);

                PassbookService.Initialize(new PassbookHelpers(), new PassbookNotifier());
                string serialNumber = new PreferencesService(context).GetKey<string>(PreferencesKeys.PASSBOOK_SERIAL_NUMBER.Value);

                passbookItem = await PassbookService.GetPassbookAsync(serialNumber);

                if (updatePassbook)
                {
                    passbookItem = await PassbookService.UpdatePassbookAsync(serialNumber);
                }
            }
            catch (Exception e)
            {
                Log.Info("INET", "++++INET: UpdateQRWidgetAsync exception ----> " + e.Message);
                Log.Info("INET", "++++INET: UpdateQRWidgetAsync StackTrace ----> " + e.StackTrace);
            }
            finally
            {
                UpdateQRWidgetImage(passbookItem, context, appWidgetManager, appWidgetIds);
            }
        }

        private void UpdateQRWidget(string? barcode, string expiration, Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            // Builds a pass from only the barcode and expiration string, so it can be drawn
            // without touching the passbook service.
            PassbookItem passbookItem = new PassbookItem(null, barcode, null, expiration);

            UpdateQRWidgetImage(passbookItem, context, appWidgetManager, appWidgetIds);
        }

        private void RemoveQRWidget(Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            UpdateQRWidgetImage(PassbookItem.Empty, context, appWidgetManager, appWidgetIds);
        }

        private void UpdateQRWidgetImage(PassbookItem passbookItem, Context context, AppWidgetManager appWidgetManager, int[] appWidgetIds)
        {
            // Updates are applied by component name, so every instance of this widget gets the
            // same views whatever appWidgetIds holds.
            ComponentName thisWidget = new ComponentName(context, Class.FromType(typeof(QRWidgetProvider)).Name);
            RemoteViews qrWidgetView = new RemoteViews(context.PackageName, Resource.Layout.qr_widget);

            // Any item other than the PassbookItem.Empty instance is rendered; the empty one
            // clears the image and shows the not-available label.
            if (passbookItem != PassbookItem.Empty)
            {
                SetQRImageView(qrWidgetView, passbookItem);
                qrWidgetView.SetViewVisibility(Resource.Id.noQRLabel, ViewStates.Invisible);
            }
            else
            {
                qrWidgetView.SetImageViewBitmap(Resource.Id.qr_image, null);
                qrWidgetView.SetViewVisibility(Resource.Id.noQRLabel, ViewStates.Visible);
            }

            // The tap target is set on every redraw because each call pushes a fresh RemoteViews
            // that replaces the previous one.
            RegisterClick(context, qrWidgetView, appWidgetIds);

            // Undoes SetUpdatingState by hiding the spinner and showing the QR container again.
            qrWidgetView.SetViewVisibility(Resource.Id.reloading, ViewStates.Invisible);
            qrWidgetView.SetViewVisibility(Resource.Id.qr_container, ViewStates.Visible);
            qrWidgetView.SetTextViewText(Resource.Id.noQRLabel, TextResources.qr_widget_not_available);

            appWidgetManager.UpdateAppWidget(thisWidget, qrWidgetView);
        }

        // Pushes a view with only the spinner visible; it stays until UpdateQRWidgetImage pushes
        // the next full view.
        private void SetUpdatingState(Context context, AppWidgetManager appWidgetManager)
        {
            RemoteViews qrWidgetView = new RemoteViews(context.PackageName, Resource.Layout.qr_widget);
            ComponentName thisWidget = new ComponentName(context, Class.FromType(typeof(QRWidgetProvider)).Name);
            qrWidgetView.SetViewVisibility(Resource.Id.reloading, ViewStates.Visible);
            qrWidgetView.SetViewVisibility(Resource.Id.qr_container, ViewStates.Invisible);
            appWidgetManager.UpdateAppWidget(thisWidget, qrWidgetView);
        }

        private void RegisterClick(Context context, RemoteViews qrWidgetView, int[] appWidgetIds)
        {
            Intent intentUpdate = new Intent(context, typeof(QRWidgetProvider));
            intentUpdate.SetAction(Android.Appwidget.AppWidgetManager.ActionAppwidgetUpdate);
            intentUpdate.PutExtra(Android.Appwidget.AppWidgetManager.ExtraAppwidgetIds, appWidgetIds);
            intentUpdate.PutExtra(ExtraActionId, ActionUpdate);
            // Request code 0 with UpdateCurrent gives one shared pending intent whose extras are
            // replaced on each registration; Immutable stops the sender from filling in other
            // extras.
            PendingIntent pendingUpdate = PendingIntent.GetBroadcast(context, 0, intentUpdate, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            qrWidgetView.SetOnClickPendingIntent(Resource.Id.qr_container, pendingUpdate);
        }

        private void SetQRImageView(RemoteViews qrWidgetView, PassbookItem passbookItem)
        {
            // The QR code is rendered at 800x800 pixels with no quiet-zone margin.
            BarcodeWriter barcodeWriter = new BarcodeWriter
            {
                Format = global::ZXing.BarcodeFormat.QR_CODE,
                Options = new EncodingOptions
                {
                    Width = 800,
                    Height = 800,
                    Margin = 0
                }
            };

            // Expired passes are drawn light grey on white instead of in the renderer's default
            // colours.
            if (passbookItem.IsExpired)
            {
                ((BitmapRenderer)barcodeWriter.Renderer).Background = Android.Graphics.Color.White;
                ((BitmapRenderer)barcodeWriter.Renderer).Foreground = Android.Graphics.Color.LightGray;
            }

            Bitmap bitmap = barcodeWriter.Write(passbookItem.BarCode);

            qrWidgetView.SetImageViewBitmap(Resource.Id.qr_image, bitmap);
        }
    }
}
