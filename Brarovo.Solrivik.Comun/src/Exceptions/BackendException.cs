/*
 * Base exception for backend failures. It carries the parsed error body in ResponseData, an
 * optional numeric CodeError and TraceProperties for logging. Subclasses supply their own response
 * types and override ToProperties to add fields.
 */
using Brarovo.Solrivik.Comun.Model;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class BackendException : Exception
    {
        public IDictionary<string, string> TraceProperties { get; set; }
        public ResponseError ResponseData { get; set; }
        public int CodeError { get; set; }

        public BackendException()
        {
            ResponseData = new ResponseError();
        }
        /// <summary>
        /// Copies only ResponseData. CodeError stays 0, TraceProperties stays null and the argument
        /// is not set as InnerException.
        /// </summary>
        public BackendException(BackendException innerException)
        {
            ResponseData = innerException.ResponseData;
        }
        /// <summary>
        /// This constructor and the next one do not chain to the parameterless constructor, so a
        /// null responseData leaves ResponseData null.
        /// </summary>
        public BackendException(ResponseError responseData, int codeError)
        {
            CodeError = codeError;
            if (responseData != null)
            {
                ResponseData = responseData;
            }
        }

        public BackendException(ResponseError responseData)
        {
            if (responseData != null)
            {
                ResponseData = responseData;
            }
        }
        /// <summary>
        /// Returns the caller-set TraceProperties, or else a new empty dictionary that is not
        /// stored back, so entries added to it are lost.
        /// </summary>
        public virtual IDictionary<string, string> ToProperties()
		{
			return TraceProperties == null ? new Dictionary<string, string>() : TraceProperties;
		}
    }
}
