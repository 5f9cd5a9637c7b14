/*
 * Exception for an unknown app; ExceptionFactory creates it for server error code 1, with the
 * reason as its message.
 */
using System;

namespace PushManager.Exceptions {
	public class AppNotFoundException : Exception
	{
        public AppNotFoundException () : base() {
        }

		public AppNotFoundException (string message) : base(message) {
		}

		public AppNotFoundException (string message, Exception inner) : base (message, inner) {
		}
	}
}
