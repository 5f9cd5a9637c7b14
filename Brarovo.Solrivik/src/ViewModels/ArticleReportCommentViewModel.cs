/*
 * Files a report against one comment of an article. ReportCommentAsync builds a
 * CommentReportFilter from the ArticleId and MessageId properties, the caller's text, the
 * lower-cased country and language from LocalizeService, and the groupId and companyId
 * configuration values. It then awaits the article service, so the caller must set both ids before
 * calling.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Comun.ViewModels;

using System;

using Xamarin.Forms;

using Brarovo.Solrivik.Service;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.ViewModels
{
    public class ArticleReportCommentViewModel : BaseViewModel
    {

        private IArticleService articleService = DependencyService.Get<IArticleService>();

        public long ArticleId { get; set; }
        public long MessageId { get; set; }

        public async Task ReportCommentAsync(string textReport)
        {
            var reportFilter = new CommentReportFilter
            {
                Country = LocalizeService.GetCountry().ToLower(),
                GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString(),
                Language = LocalizeService.GetLanguage().ToLower(),
                ArticleId = ArticleId,
                CompanyId = ConfigurationFacade.Configuration.General["companyId"].ToString(),
                MessageId = MessageId,
                MotivoReporte = textReport

            };

            // The call is awaited without a catch, so any exception from the service reaches the
            // caller of ReportCommentAsync.
            await articleService.ReportCommentAsync(reportFilter);
        }
    }
}
