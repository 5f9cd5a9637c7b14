/*
 * Two status bar themes; Light is implicitly 0, so it is the default.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public enum StatusBarTheme
    {
        Light,
        Dark
    }
}
