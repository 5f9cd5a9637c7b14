/*
 * Reads the user's legal advices and sends the ids of accepted ones. It also fetches legal content
 * by id, and onboarding legal content by id or by structure and category.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
	public interface IInetGecoLegalService
	{
		Task<GecoUserLegalAdviceContent> UserLegalAdvicesAsync();

		/// <summary>
		/// Takes the ids as a string array and reports the outcome as a bool.
		/// </summary>
		Task<bool> UserAcceptLegalAdvice(string[] acceptedLegalsIds);

		Task<LegalContent> GetLegalContent(string contentId);

		Task<BoardingLegalContent> GetBoardingLegalContent(string contentId);

		Task<BoardingLegalContentPage> GetBoardingLegalContentByCategory(string structureId, string categoryId);
	}
}
