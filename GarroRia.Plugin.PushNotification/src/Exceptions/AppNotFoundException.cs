/*
 * Exception type with the three usual constructors: none, a message, or a message with an inner
 * exception, all passed straight to Exception.
 */
using System;

namespace GarroRia.Plugin.PushNotification.Exceptions
{
    public class AppNotFoundException : Exception
    {
        public AppNotFoundException()
            : base()
        {
        }

        public AppNotFoundException(String message)
            : base(message)
        {
        }

        public AppNotFoundException(String message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
