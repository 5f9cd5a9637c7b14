/*
 * Helpers for business-card passbook push notifications: they decide whether a notification
 * targets the passbook and refresh the stored pass. UpdatePassbookFromNotificationAsync
 * initializes the passbook service, reads the saved serial number from Android preferences and
 * awaits the update, logging any exception instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Droid.Services
{
    public static class PassbookBusinessCardUtils
    {
        public static bool IsPassbookNotification(IDictionary<string, object> notificationParameters)
        {
            try
            {
                // The dictionary is round-tripped through JSON to map it onto InetNotification;
                // any failure counts as not a passbook notification.
                var serializedDictionary = JsonConvert.SerializeObject(notificationParameters);
                var notification = JsonConvert.DeserializeObject<InetNotification>(serializedDictionary);

                return IsPassbookNotification(notification);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static bool IsPassbookNotification(InetNotification notification)
        {
            // The match is exact and case-sensitive; a null notification or a null Link gives
            // false.
            return String.Equals(notification?.Link, "BusinessCard");
        }

        public static async System.Threading.Tasks.Task UpdatePassbookFromNotificationAsync()
        {
            try
            {
                PassbookBusinessCardService.Initialize(new PassbookHelpers());
                
                var preferencesService = new PreferencesService(Android.App.Application.Context);
                var serialNumber = preferencesService.GetKey<string>(PreferencesKeys.PASSBOOK_BUSINESSCARD_SERIAL_NUMBER.Value);
                var result = await PassbookService.UpdatePassbookAsync(serialNumber);
            }
            catch (Exception ex)
            {
                Comun.LoggerFactory.GetLogger(typeof(PassbookBusinessCardUtils)).WriteLine(ex);
            }
        }
    }
}
