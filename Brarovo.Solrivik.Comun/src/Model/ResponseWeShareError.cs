/*
 * Error response subtype that declares no fields of its own.
 */
namespace Brarovo.Solrivik.Comun.Model
{
	public class ResponseWeShareError : ResponseError
	{
		public ResponseWeShareError() : base()
		{
		}
	}
}
