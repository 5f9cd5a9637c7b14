/*
 * Reports a comment through the reportComment mutation. The constructor stores the entity id and
 * the report text, and Variables wraps them in a report object that fills the $report argument, so
 * Query and Variables must change together.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleReportCommentRequest : GraphQLRequest
    {

        public string EntityId { get; set; }
        public string Text { get; set; }

        public override string Query => @"mutation ($report: ReportInput!) {
                          reportComment(report: $report) {
                            entityId
                            text
                          }
                        }";

        public override object Variables => new
        {
            report = new { entityId = EntityId, text = Text }
        };

        /// <summary>
        /// Both values are stored as given, including null, and can still be changed afterwards
        /// through the public setters.
        /// </summary>
        public ArticleReportCommentRequest(string entityId, string text)
        {
            EntityId = entityId;
            Text = text;
        }
    }
}
