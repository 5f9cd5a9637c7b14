/*
 * Backend exception for Tablon errors. Its constructors replace the base's default ResponseError
 * with a ResponseTablonError, using an empty one when the body is null or not given.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class TablonException : BackendException
    {
        public TablonException()
        {
            ResponseData = new ResponseTablonError();
        }
        /// <summary>
        /// Copies only the inner exception's ResponseData.
        /// </summary>
        public TablonException(TablonException innerException)
        {
            ResponseData = innerException.ResponseData;
        }
        public TablonException(ResponseTablonError responseData)
        {
            if (responseData != null)
            {
                ResponseData = responseData;
            }
            else
            {
                ResponseData = new ResponseTablonError();
            }
        }
    }
}
