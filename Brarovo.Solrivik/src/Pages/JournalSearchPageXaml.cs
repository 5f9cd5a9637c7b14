/*
 * Ties the Journal search page to JournalSearchViewModel through the generic base.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class JournalSearchPageXaml : ModelBoundContentPage<JournalSearchViewModel>
    {
    }
}
