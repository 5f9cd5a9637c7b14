/*
 * Exception for an unclassified failure; ExceptionFactory returns it for server error code 0 with
 * the given reason.
 */
using System;

namespace PushManager.Exceptions
{
    public class UnknownErrorException : Exception
    {
        public UnknownErrorException() : base() {
        }

        public UnknownErrorException(string message) : base(message) {
        }

        public UnknownErrorException(string message, Exception inner) : base(message, inner) {
        }
    }
}
