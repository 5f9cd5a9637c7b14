/*
 * Error response subtype with no members beyond those it inherits.
 */
namespace Brarovo.Solrivik.Comun.Model
{
	public class ResponseOimError : ResponseError
	{
		public ResponseOimError() : base()
		{
		}
	}
}
