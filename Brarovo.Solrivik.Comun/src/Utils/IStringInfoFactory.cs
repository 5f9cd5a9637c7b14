/*
 * Creates IStringInfo objects, either with no value or around a given string.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public interface IStringInfoFactory
    {
        IStringInfo Create();
        IStringInfo Create(string value);
    }
}
