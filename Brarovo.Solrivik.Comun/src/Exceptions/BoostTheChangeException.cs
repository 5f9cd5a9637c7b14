/*
 * Backend exception whose constructors fill ResponseData with a ResponseBoostTheChangeError,
 * falling back to an empty one when given null.
 */
using System.Net.Http;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class BoostTheChangeException : BackendException
    {
        public string Status { get; set; }
        public string Title { get; set; }
        public string Detail { get; set; }

        public BoostTheChangeException()
        {
            ResponseData = new ResponseBoostTheChangeError();
        }

        /// <summary>
        /// Only ResponseData is taken from the other exception; Status, Title and Detail stay null,
        /// and it is not set as the base InnerException.
        /// </summary>
        public BoostTheChangeException(BoostTheChangeException innerException)
        {
            ResponseData = innerException.ResponseData;
        }

        public BoostTheChangeException(ResponseBoostTheChangeError  responseData) 
        {
            if (responseData != null)
            {
                ResponseData = responseData;
            }
            else
            {
                ResponseData = new ResponseBoostTheChangeError();
            }
        }
    }
}
