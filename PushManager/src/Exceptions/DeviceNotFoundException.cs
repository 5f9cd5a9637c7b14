/*
 * Exception for a missing device; ExceptionFactory builds it from server error code 3 and passes
 * the reason as its message.
 */
using System;

namespace PushManager.Exceptions
{
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException() : base() {
        }

        public DeviceNotFoundException(string message) : base(message) {
        }

        public DeviceNotFoundException(string message, Exception inner) : base(message, inner) {
        }
    }
}
