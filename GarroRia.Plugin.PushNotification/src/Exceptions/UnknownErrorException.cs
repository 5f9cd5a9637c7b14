/*
 * Exception type whose three constructors add no state of their own and forward any message and
 * inner exception to Exception.
 */
using System;

namespace GarroRia.Plugin.PushNotification.Exceptions
{
    public class UnknownErrorException : Exception
    {
        public UnknownErrorException()
            : base()
        {
        }

        public UnknownErrorException(String message)
            : base(message)
        {
        }

        public UnknownErrorException(String message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
