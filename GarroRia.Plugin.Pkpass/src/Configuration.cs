/*
 * Keeps process-wide plugin settings in static properties and lets callers subscribe to the shared
 * logger's events. The static constructor enables ValidatePassTypeId and installs a LoggerEvents
 * instance as Logger.Current.
 */
using System;
using System.Net.Http;
namespace GarroRia.Plugin.Pkpass
{
    using GarroRia.Plugin.Pkpass.Helpers;

    public class Configuration
    {
        /// <summary>
        /// Set to true by the static constructor; as a public static field, any caller can change
        /// it afterward.
        /// </summary>
        public static bool ValidatePassTypeId;

        static Configuration()
        {
            ValidatePassTypeId = true;
            Logger.Current = new LoggerEvents();
        }

        public static HttpMessageHandler Handler { get; set; }

        public static string OganzationalUnit { get; set; }

        public static string DataBasePath { get; set; }

        public static string PkpassFolderPath { get; set; }

        public static string PushToken { get; set; }

        public static string DeviceId { get; set; }

        public static string Resolution { get; set; }

        /// <summary>
        /// These are instance events but share one static logger, so handlers added through any
        /// Configuration object join the same event.
        /// </summary>
        public event EventHandler<Exception> OnLogError
        {
            // If Logger.Current was replaced by a logger that is not a LoggerEvents, add and
            // remove do nothing and the handler is silently dropped.
            add { if (Logger.Current is LoggerEvents cs) { cs.OnError += value; } }
            remove { if (Logger.Current is LoggerEvents cs) { cs.OnError -= value; } }
        }

        public event EventHandler<string> OnLogInfo
        {
            add { if (Logger.Current is LoggerEvents cs) { cs.OnInfo += value; } }
            remove { if (Logger.Current is LoggerEvents cs) { cs.OnInfo -= value; } }
        }

        public event EventHandler<string> OnLogWarning
        {
            add { if (Logger.Current is LoggerEvents cs) { cs.OnWarning += value; } }
            remove { if (Logger.Current is LoggerEvents cs) { cs.OnWarning -= value; } }
        }

    }
}
