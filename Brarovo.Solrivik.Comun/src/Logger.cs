/*
 * Gives each caller a logger tagged with a type name, and LoggerFactory builds a new Logger on
 * every call from a Type's full name or a plain string. Every WriteLine and WriteLineIf overload
 * ends in the four-argument WriteLineIf, so that overload is the one place where output is
 * decided. WriteLine(Exception) writes the exception text and then passes an ErrorTrace to
 * Tracker.TrackError, adding extra properties only for a BackendException. The ErrorAsync
 * overloads write a line and return a task that has already completed, so awaiting them adds no
 * delay.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Comun
{
    public class Logger
    {
        #region Properties

        private string type;
        const string LOG_FORMAT = "{0} [{1}]: {2}";
        #endregion

        public Logger(string type)
        {
            this.type = type;
        }

        public void WriteLine(string message)
        {
            WriteLineIf(true, message);
        }

        public void WriteLine(string message, params string[] parameters)
        {
            WriteLineIf(true, message, parameters);
        }

        public void WriteLineIf(bool condition, string message)
        {
            // An empty array, not null, is passed, so the four-argument overload always gets a
            // parameters array.
            WriteLineIf(condition, message, new string[0]);
        }

        public void WriteLineIf(bool condition, string message, params string[] parameters)
        {
        }

        public void WriteLine(Exception ex)
        {
            WriteLine(ex.ToString());

            // The trace starts with no properties, so exceptions that are not BackendException are
            // still tracked.
            ErrorTrace error = new ErrorTrace(ex, null);

            if (ex is BackendException)
            {
                BackendException bes = ex as BackendException;
                error = new ErrorTrace(ex, bes?.ToProperties());
            }

            // Tracking runs after the text line for every exception passed here, whatever its
            // type.
            Tracker.TrackError(error);
        }

        /// <summary>
        /// Writes an error line. Tracking is left to the caller.
        /// </summary>
        public Task ErrorAsync(string message)
        {
            WriteLine(message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes an error line followed by the exception. Tracking is left to the caller.
        /// </summary>
        public Task ErrorAsync(string message, Exception ex)
        {
            WriteLine(message + Environment.NewLine + ex);
            return Task.CompletedTask;
        }

        public bool IsLoggingEnabled()
        {
            return false;
        }
    }

    /// <summary>
    /// Loggers are named by full type name, e.g. Brarovo.Inet.Comun.ViewModels.CaptchaViewModel.
    /// </summary>
    public static class LoggerFactory
    {
        public static Logger GetLogger(Type type)
        {
            // Nothing is cached, so two calls with the same type give two separate Logger objects.
            return new Logger(type.FullName);
        }

        public static Logger GetLogger(string type)
        {
            return new Logger(type);
        }
    }
}
