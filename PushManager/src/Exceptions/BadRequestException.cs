/*
 * Exception for a rejected request, with the usual three constructors that forward the message and
 * inner exception to Exception.
 */
using System;

namespace PushManager.Exceptions {
    public class BadRequestException : Exception {
        public BadRequestException() : base() {
        }

        public BadRequestException(string message) : base(message) {
        }

        public BadRequestException(string message, Exception inner) : base(message, inner) {
        }
    }
}
