/*
 * Ties the report-comment page to JournalReportCommentViewModel through the generic base.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public abstract class JournalReportCommentPageXaml : ModelBoundContentPage<JournalReportCommentViewModel>
    {
    }
}
