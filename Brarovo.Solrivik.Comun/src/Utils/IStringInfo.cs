/*
 * Text-element length and substring members with the same names as
 * System.Globalization.StringInfo, counting in text elements, not chars.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public interface IStringInfo
    {
        int LengthInTextElements { get; }
        string SubstringByTextElements(int startingTextElement);
        string SubstringByTextElements(int startingTextElement, int lengthInTextElements);
    }
}
