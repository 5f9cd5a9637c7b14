/*
 * Turns a numeric error code and its reason text into an exception object, which GetFactory
 * returns for the caller to throw.
 */
using System;

namespace GarroRia.Plugin.PushNotification.Exceptions
{
    internal class ExceptionFactory
    {
        private string reason;
        private int code;

        internal ExceptionFactory(int code, string reason)
        {
            this.code = code;
            this.reason = reason;
        }

        internal Exception GetFactory()
        {
            // Codes 0, 1, 3 and 4 have their own exception types; any other code, including 2 and
            // negatives, yields NotSupportedException with the same reason.
            switch (code)
            {
                case 0:
                    return new UnknownErrorException(reason);
                case 1:
                    return new AppNotFoundException(reason);
                case 3:
                    return new DeviceNotFoundException(reason);
                case 4:
                    return new NotificationNotFoundException(reason);
                default:
                    return new NotSupportedException(reason);
            }
        }
    }
}
