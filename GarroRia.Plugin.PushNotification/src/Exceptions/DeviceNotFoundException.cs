/*
 * Exception type whose three constructors (none, message, message with inner exception) each hand
 * their arguments unchanged to the Exception base.
 */
using System;

namespace GarroRia.Plugin.PushNotification.Exceptions
{
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException()
            : base()
        {
        }

        public DeviceNotFoundException(String message)
            : base(message)
        {
        }

        public DeviceNotFoundException(String message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
