/*
 * Error response whose IsCodedError flag is fixed once at construction.
 */
namespace Brarovo.Solrivik.Comun.Model
{
	public class ResponseGraphQLError : ResponseError
	{
		public bool IsCodedError { get; }

		public ResponseGraphQLError(bool isCodedError) : base()
		{
			IsCodedError = isCodedError;
		}
	}
}
