/*
 * The default value is All, since it is declared first.
 */
namespace Brarovo.Solrivik.Comun.Enums
{
    public enum DragDirectionType
    {
        All,
        Vertical,
        Horizontal
    }
}
