/*
 * Ties the home page to HomeViewModel through the generic model-bound page base.
 */
namespace Brarovo.Solrivik.Pages {
    public class HomePageXaml : ModelBoundContentPage<Brarovo.Solrivik.ViewModels.HomeViewModel> {}
}
