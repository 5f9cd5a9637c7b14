/*
 * Two text placements, up and center, with explicit values 0 and 1.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public enum PositionText
    {
        up = 0,
        center = 1
    }
}
