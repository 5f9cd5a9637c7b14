/*
 * Exception for a missing notification; ExceptionFactory creates it for server error code 4, using
 * the reason as its message.
 */
using System;

namespace PushManager.Exceptions
{
    public class NotificationNotFoundException : Exception
    {
        public NotificationNotFoundException() : base() {
        }

        public NotificationNotFoundException(string message) : base(message) {
        }

        public NotificationNotFoundException(string message, Exception inner) : base(message, inner) {
        }
    }
}
