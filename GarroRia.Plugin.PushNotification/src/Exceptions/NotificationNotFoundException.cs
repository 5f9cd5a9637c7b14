/*
 * Exception type with parameterless, message, and message-plus-inner constructors, each of which
 * simply forwards its arguments to the Exception base class.
 */
using System;

namespace GarroRia.Plugin.PushNotification.Exceptions
{
    public class NotificationNotFoundException : Exception
    {
        public NotificationNotFoundException()
            : base()
        {
        }

        public NotificationNotFoundException(String message)
            : base(message)
        {
        }

        public NotificationNotFoundException(String message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
