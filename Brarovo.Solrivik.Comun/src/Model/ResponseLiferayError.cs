/*
 * Error response subtype that adds nothing to the inherited fields.
 */
namespace Brarovo.Solrivik.Comun.Model
{
	public class ResponseLiferayError : ResponseError
	{
		public ResponseLiferayError() : base()
		{
		}
	}
}
