/*
 * Two lowercase text colour values; white is zero and so the default.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public enum ColorText
    {
        white,
        black
    }
}
