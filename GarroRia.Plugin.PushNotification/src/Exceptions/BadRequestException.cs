/*
 * JsonClient throws this, with no message, when a PUT or POST gets a 400 Bad Request; the
 * constructors only pass their arguments to Exception.
 */
using System;

namespace GarroRia.Plugin.PushNotification.Exceptions
{
    public class BadRequestException : Exception
    {
        public BadRequestException()
            : base()
        {
        }

        public BadRequestException(String message)
            : base(message)
        {
        }

        public BadRequestException(String message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
