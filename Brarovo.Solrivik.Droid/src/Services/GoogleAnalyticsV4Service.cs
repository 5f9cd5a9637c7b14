/*
 * Wraps Firebase Analytics for the app. Every public method returns true on failure and false on
 * success, and turns any exception into that flag instead of throwing. The Firebase instance is
 * created by AnalyticsSetup or, if it is still missing, lazily by whichever method needs it.
 * AnalyticsEnable and AnalyticsDisable switch collection on or off in Firebase and mirror the
 * choice in a local flag. User properties, events and the user id are sent only while that flag is
 * on, so these calls are silently skipped until AnalyticsEnable has succeeded.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Firebase.Analytics;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using Android.App;
using Android.Content;

namespace Brarovo.Solrivik.Droid.Services
{
    //https://docs.microsoft.com/en-gb/appcenter/analytics/firebase-analytics
    public class GoogleAnalyticsV4Service : IGoogleAnalyticsV4Service
    {
        /// <summary>
        /// Starts false, so property, event and id calls do nothing before a successful
        /// AnalyticsEnable.
        /// </summary>
        private bool analyticsEnabled = false;
        private FirebaseAnalytics myFirebaseAnalytics;

        public bool AnalyticsSetup()
        {
            return SetFirebaseInstance();
        }

        public bool AnalyticsDisable()
        {
            var result = SendAnalyticsCollection(false);
            return result;
        }

        public bool AnalyticsEnable()
        {
            var result = SendAnalyticsCollection(true);
            return result;
        }

        private bool SetFirebaseInstance()
        {
            try
            {
                var context = Android.App.Application.Context;
                myFirebaseAnalytics = FirebaseAnalytics.GetInstance(context);

                // Passed straight to SetSessionTimeoutDuration, in the unit that the Firebase API
                // takes.
                int sessionTimeout = 108000;
                myFirebaseAnalytics.SetSessionTimeoutDuration(sessionTimeout);
                // Here false means success, which matches the failure-is-true convention of the
                // public methods.
                return false;
            }
            catch (Exception e)
            {
                return true;
            }
        }

        #region STATS

        private bool SendAnalyticsCollection(bool send)
        {
            try
            {
                if (myFirebaseAnalytics == null)
                {
                    // If lazy creation fails, the flag is left unchanged and the failure is passed
                    // up to the caller.
                    var setInstanceResult = SetFirebaseInstance();
                    if (setInstanceResult)
                        return setInstanceResult;
                }
                myFirebaseAnalytics.SetAnalyticsCollectionEnabled(send);
                // Set only after Firebase has accepted the call, so an exception leaves the
                // previous state in place.
                analyticsEnabled = send;
            }
            catch (Exception e)
            {
                return true;
            }

            return false;
        }

        public bool AnalyticsSetUserProp(string prop, string value)
        {
            try
            {
                if (analyticsEnabled)
                {
                    if (myFirebaseAnalytics == null)
                    {
                        var setInstanceResult = SetFirebaseInstance();
                        if (setInstanceResult)
                            return setInstanceResult;
                    }

                    // The employee_id property is never forwarded; for any other name, a null prop
                    // throws here and the method reports failure.
                    if (!prop.Equals("employee_id"))
                        myFirebaseAnalytics.SetUserProperty(prop, value);
                }
            }
            catch (Exception e)
            {
                return true;
            }

            return false;
        }

        public bool AnalyticsLogEvent(string eventName, IDictionary<string, string> keyValues = null)
        {
            try
            {
                if (analyticsEnabled)
                {
                    if (myFirebaseAnalytics == null)
                    {
                        var setInstanceResult = SetFirebaseInstance();
                        if (setInstanceResult)
                            return setInstanceResult;
                    }

                    var bundle = new Bundle();
                    if (keyValues != null)
                    {
                        // Every value goes in as a string extra; a null dictionary logs the event
                        // with an empty bundle.
                        foreach (KeyValuePair<string, string> entry in keyValues)
                        {
                            bundle.PutString(entry.Key, entry.Value);
                        }
                    }

                    myFirebaseAnalytics.LogEvent(eventName, bundle);
                }
            }
            catch (Exception e)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Establece el id del usuario, parámetro no visible en Firebase dashboard.
        /// Sustituye al evento login (todas las métricas contarán con el id en Bigquery)
        /// </summary>
        public bool AnalyticsSetId(string id)
        {
            try
            {
                if (analyticsEnabled)
                {
                    if (myFirebaseAnalytics == null)
                    {
                        var setInstanceResult = SetFirebaseInstance();
                        if (setInstanceResult)
                            return setInstanceResult;
                    }

                    myFirebaseAnalytics.SetUserId(id);
                }
            }
            catch (Exception e)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
