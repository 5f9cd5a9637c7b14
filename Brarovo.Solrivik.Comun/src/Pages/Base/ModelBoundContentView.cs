/*
 * Declares an empty class holding no state, with a parameterless constructor.
 */
namespace Brarovo.Solrivik.Comun.Pages.Base
{
    public class ModelBoundContentView
    {
        public ModelBoundContentView()
        {
        }
    }
}
