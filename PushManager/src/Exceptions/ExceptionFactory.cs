/*
 * Maps a numeric server error code and its reason text to an exception object. GetFactory only
 * returns that object, so the caller must throw it.
 */
using System;

namespace PushManager.Exceptions
{
    internal class ExceptionFactory
    {
        private string reason;
        private int code;

        internal ExceptionFactory(int code, string reason){
            this.code = code;
            this.reason = reason;
        }

        internal Exception GetFactory()
        {
            switch (code)
            {
                // Code 2 and any unlisted value, such as 7, fall through to a
                // NotSupportedException that still carries the reason.
                case 0:
                    return new UnknownErrorException(reason); //Unknown Error Exception
                case 1:
                    return new AppNotFoundException(reason); //App Not Found
                case 3:
                    return new DeviceNotFoundException(reason); //Device Not Found 
                case 4:
                    return new NotificationNotFoundException(reason); //Notification Not Found
                default:
                    return new NotSupportedException(reason);
            }
        }
    }
}
