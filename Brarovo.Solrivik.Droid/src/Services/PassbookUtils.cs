/*
 * Recognises passbook notifications, and refreshes the stored passbook when one arrives, then
 * pushes the result to the QR widget.
 */
using Android.App;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Logging;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Droid.Services
{
    public static class PassbookUtils
    {
        /// <summary>
        /// Round-trips the raw parameter dictionary through JSON to get a typed InetNotification;
        /// any serialization failure counts as not a passbook notification.
        /// </summary>
        public static bool IsPassbookNotification(IDictionary<string, object> notificationParameters)
        {
            try
            {
                string parametersSerialized = JsonConvert.SerializeObject(notificationParameters);
                InetNotification notification = JsonConvert.DeserializeObject<InetNotification>(parametersSerialized);
                return IsPassbookNotification(notification);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public static bool IsPassbookNotification(InetNotification notification)
        {
            // A notification counts as a passbook one only when its Link is exactly "qr"; a null
            // notification or link gives false.
            return string.Equals(notification?.Link, "qr");
        }

        /// <summary>
        /// Initializes the passbook service, refreshes the pass whose serial number is stored in
        /// preferences, and redraws the widget. Failures are logged and not rethrown, so callers
        /// never see them.
        /// </summary>
        public static async Task UpdatePassbookFromNotificationAsync()
        {
            try
            {
                PassbookService.Initialize(new PassbookHelpers(), new PassbookNotifier());
                string serialNumber = new PreferencesService(Application.Context).GetKey<string>(PreferencesKeys.PASSBOOK_SERIAL_NUMBER.Value);

                Model.PassbookItem passbookItem = await PassbookService.UpdatePassbookAsync(serialNumber);
                PassbookNotifier.UpdateQRWidget(passbookItem);
            }
            catch (Exception e)
            {
                LoggerFactory.GetLogger(typeof(PassbookUtils)).WriteLine(e);
            }
        }
    }
}
