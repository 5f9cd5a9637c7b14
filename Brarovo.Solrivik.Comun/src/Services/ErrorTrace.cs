/*
 * Wraps an exception with a string property map, and turns such a wrap into an event named "ERROR"
 * that adds the exception's full text, message and stack trace to those properties. The event
 * reuses the error trace's dictionary rather than copying it, so the added entries also show up in
 * the error trace's Properties.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils.Extensions;

namespace Brarovo.Solrivik.Comun.Services
{
    public class ErrorTrace : IErrorTrace
    {
        readonly Exception exception;

        public ErrorTrace(Exception exception, IDictionary<string, string> properties = null)
        {
            this.exception = exception;
            // A null map is replaced with an empty dictionary, so readers such as ErrorEventTrace
            // can add to Properties without a null check.
            if (properties == null)
            {
                Properties = new Dictionary<string, string>();
            }
            else
            {
                Properties = properties;
            }
        }

        public Exception Exception => exception;

		public IDictionary<string, string> Properties { get; private set; }
	}

    public class ErrorEventTrace : IEventTrace
    {
        public string Name => "ERROR";

		public IDictionary<string, string> Properties { get; }

		public ErrorEventTrace(IErrorTrace errorTrace)
		{
			Properties = errorTrace.Properties;
			Properties.AddWithoutReplace("Exception", errorTrace.Exception.ToString());
			Properties.AddWithoutReplace("Exception-Message", errorTrace.Exception.Message);
			Properties.AddWithoutReplace("Exception-StackTrace", errorTrace.Exception.StackTrace);
		}
    }
}
