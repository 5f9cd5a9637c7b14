/*
 * Backend exception for WeShare errors. It keeps its body in its own ResponseData property, typed
 * ResponseWeShareError, which falls back to an empty instance when the body is null or not given.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class WeShareException : BackendException
    {
        /// <summary>
        /// Hides the inherited ResponseData, so which property is read depends on the static type
        /// the caller holds the exception as.
        /// </summary>
        public ResponseWeShareError ResponseData { get; private set; }
        public WeShareException()
        {
            ResponseData = new ResponseWeShareError();
        }
        public WeShareException(WeShareException innerException)
        {
            ResponseData = innerException.ResponseData;
        }
        public WeShareException(ResponseWeShareError responseData)
        {
            if (responseData != null)
            {
                ResponseData = responseData;
            }
            else
            {
                ResponseData = new ResponseWeShareError();
            }
        }
    }
}
