/*
 * Three subtitle states; Disabled is zero and so the default value.
 */
namespace Brarovo.Solrivik.Comun.Enums
{
    public enum SubtitlesState
    {
        Disabled,
        On,
        Off
    }
}
