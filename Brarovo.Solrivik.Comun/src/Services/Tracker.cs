/*
 * Reports analytics events and errors through App Center. Initialize starts App Center with the
 * Analytics and Crashes services and sets the user id from CredentialsService. Every tracking
 * method returns without sending anything until AppCenter.Configured is true. TrackEventInfo and
 * TrackErrorInfo build a property set of class, method, message, optional url and username, then
 * pass it through TrackEvent or TrackError.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Brarovo.Solrivik.Comun.Utils.Extensions;

namespace Brarovo.Solrivik.Comun.Services
{
    public static class Tracker
    {
        public const string TRACK_EVENT_NAME_REST = "REST";
        public const string TRACK_EVENT_NAME_GRAPHQL = "GRAPHQL";
        public const string TRACK_EVENT_NAME_WEBVIEW = "WEBVIEW";
        public const string TRACK_EVENT_NAME_DOWNLOAD = "DOWNLOAD";
        public const string TRACK_EVENT_NAME_PAGE_APPEARING = "PAGE APPEARING";
		public const string TRACK_EVENT_NAME_PAGE_DISSAPPEARING = "PAGE DISSAPPEARING";
        public const string TRACK_EVENT_NAME_PUSH_NOTIFICATIONS = "PUSH NOTIFICATIONS";
        public const string TRACK_EVENT_NAME_PUSH_NOTIFICATIONS_FAILED = "PUSH NOTIFICATIONS FAILED";
        public const string TRACK_EVENT_NAME_PUSH_NOTIFICATIONS_OPEN = "PUSH NOTIFICATIONS OPEN";
        public const string TRACK_EVENT_NAME_PUSH_NOTIFICATIONS_RECEIVED = "PUSH NOTIFICATIONS RECEIVED";
		public const string TRACK_EVENT_NAME_CONNECTION_MANAGER = "CONNECTION MANAGER";


        /// <summary>
        /// Start and the user id run only when App Center is not already enabled. As an async void
        /// method it cannot be awaited, so events tracked right after calling it may hit the
        /// Configured checks before Start runs.
        /// </summary>
        public static async void Initialize()
        {
            if (!await AppCenter.IsEnabledAsync())
            {
                AppCenter.Start("android=<ANDROID_APP_SECRET>;ios=<IOS_APP_SECRET>", typeof(Analytics), typeof(Crashes));

				AppCenter.SetUserId(CredentialsService.Username);
                Analytics.SetEnabledAsync(true);
            }
        }

		/// <summary>
		/// Re-reads CredentialsService.Username. Initialize sets the id only once, so this is
		/// needed for later events and crashes to carry a changed username.
		/// </summary>
		public static void UpdateUserId()
		{
			AppCenter.SetUserId(CredentialsService.Username);
		}

        public static void TrackEvent(IEventTrace eventTrace)
        {
            if (eventTrace == null || !AppCenter.Configured)
                return;

            Analytics.TrackEvent(eventTrace.Name, eventTrace.Properties);
        }


		public static void TrackEventInfo(string classinet, string method, string message, string eventTrackName, string url="")
		{
			// The dictionary starts empty, so each ContainsKey check passes. "url" is added only
			// when non-empty, and "username" only when it is not null.
			var properties = new Dictionary<string, string>();
  			
			if (! properties.ContainsKey("class"))
				properties.Add("class", classinet);

			if (!properties.ContainsKey("method"))
				properties.Add("method", method);

			if (!properties.ContainsKey("message"))
				properties.Add("message", message);

			if (!properties.ContainsKey("url")
				&& (!String.IsNullOrEmpty(url)))
				properties.Add("url", url);

			if ((CredentialsService.Username != null)
			    && (! properties.ContainsKey("username")))
				properties.Add("username", CredentialsService.Username);
			
			IEventTrace eventTrace = new EventTrace(eventTrackName, properties);
			TrackEvent(eventTrace);
		}


        public static void TrackError(IErrorTrace errorTrace)
        {
            if (errorTrace == null || !AppCenter.Configured)
                return;

            // The exception itself goes to Crashes, and the same error is also sent as an
            // analytics event built by ErrorEventTrace.
            Crashes.TrackError(errorTrace.Exception, errorTrace.Properties);
            var eventTrace = new ErrorEventTrace(errorTrace);
            Analytics.TrackEvent(eventTrace.Name, eventTrace.Properties);
        }

        /// <summary>
        /// Error known only by its message and exception type: sent as the same "ERROR" event,
        /// with the type and message among its properties.
        /// </summary>
        public static void TrackError(string message, Type exceptionType, IDictionary<string, string> properties)
        {
            if (!AppCenter.Configured)
                return;

            // A null properties argument is replaced by an empty dictionary, so the two exception
            // entries can still be added.
            var eventProperties = properties ?? new Dictionary<string, string>();
            eventProperties.AddWithoutReplace("Exception", exceptionType?.FullName);
            eventProperties.AddWithoutReplace("Exception-Message", message);
            Analytics.TrackEvent("ERROR", eventProperties);
        }


		public static void TrackErrorInfo(string classinet, string method, string message, Exception ex, string url="")
		{
			// Builds the same property set as TrackEventInfo, then pairs it with the exception in
			// an ErrorTrace sent through TrackError.
			var properties = new Dictionary<string, string>();
  			
			if (! properties.ContainsKey("class"))
				properties.Add("class", classinet);
			
			if (!properties.ContainsKey("method"))
				properties.Add("method", method);
			
			if (!properties.ContainsKey("message"))
				properties.Add("message", message);
			
			if (!properties.ContainsKey("url")
			    && (!String.IsNullOrEmpty(url)))
				properties.Add("url", url);
			
			if ((CredentialsService.Username != null)
			    && (! properties.ContainsKey("username")))
				properties.Add("username", CredentialsService.Username);
			
			var errorTrace = new ErrorTrace(ex, properties);
			TrackError(errorTrace);
		}
    }
}
