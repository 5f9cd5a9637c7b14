/*
 * Exception for an invalid page request, offering the usual empty, message and
 * message-with-inner-exception constructors.
 */
using System;

namespace PushManager.Exceptions
{
    public class InvalidPageException : Exception
    {
        public InvalidPageException() : base() {
        }

        public InvalidPageException(string message)
            : base(message) {
        }

        public InvalidPageException(string message, Exception inner)
            : base(message, inner) {
        }
    }
}
