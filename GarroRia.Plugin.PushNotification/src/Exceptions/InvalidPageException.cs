/*
 * Exception type offering the standard trio of constructors, forwarding an optional message and
 * inner exception directly to Exception.
 */
using System;

namespace GarroRia.Plugin.PushNotification.Exceptions
{
    public class InvalidPageException : Exception
    {
        public InvalidPageException()
            : base()
        {
        }

        public InvalidPageException(String message)
            : base(message)
        {
        }

        public InvalidPageException(String message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
