/*
 * Declares one method that builds a translation URL for text and a target language.
 */
namespace Brarovo.Solrivik.Tablon.Service
{
	public interface ITranslatorService
	{
		string GetTranslatorUrl(string textToTranslate, string destinationLanguage);
	}
}
