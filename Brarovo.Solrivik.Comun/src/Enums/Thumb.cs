/*
 * Four members, Thumb0 to Thumb3, backed by the integers 0 to 3.
 */
namespace Brarovo.Solrivik.Comun.Enums
{
    public enum Thumb
    {
        Thumb0, Thumb1, Thumb2, Thumb3
    }
}
