/*
 * Four challenge identifiers, numbered zero to three by default in order.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public enum Challenge
    {
        One,
        Two,
        Three,
        Four
    }
}
