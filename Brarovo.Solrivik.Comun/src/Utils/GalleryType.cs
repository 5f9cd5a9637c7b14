/*
 * Two gallery layouts; slide is zero and so the default.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public enum GalleryType
    {
        slide, grid
    }
}
