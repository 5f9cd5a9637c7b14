/*
 * Error response subtype that only reuses the inherited code, error and message fields.
 */
namespace Brarovo.Solrivik.Comun.Model
{
	public class ResponseTablonError : ResponseError
	{
		public ResponseTablonError() : base()
		{
		}
	}
}
