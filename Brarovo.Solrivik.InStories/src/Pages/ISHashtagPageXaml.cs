/*
 * Declares a page type with ISHashtagViewModel as its base class's type argument, adding no
 * members of its own.
 */
namespace Brarovo.Solrivik.InStories.Pages
{
    using Brarovo.Solrivik.InStories.ViewModels;

    public class ISHashtagPageXaml : ModelBoundContentPage<ISHashtagViewModel>
    {
    }
}
