/*
 * Declares a page type whose base class is given ISFeedReportViewModel as its type argument,
 * adding no members of its own.
 */
using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.Pages {
    public class ISFeedReportXaml : ModelBoundContentPage<ISFeedReportViewModel> {
        /// <summary>
        /// The body is empty, so only the base class constructor runs.
        /// </summary>
        public ISFeedReportXaml() {
        }
    }
}
