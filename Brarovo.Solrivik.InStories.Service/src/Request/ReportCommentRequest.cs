/*
 * Builds the mutation that reports a comment, returning the stored entity id and text.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class ReportCommentRequest : GraphQLRequest
    {
        #region Properties
        public string EntityId { get; set; }
        public string Text { get; set; }
        public override string Query => @"mutation ($report: ReportInput!) {
                          reportComment(report: $report) {
                            entityId
                            text
                          }
                        }";

        /// <summary>
        /// The two values are nested inside one report object so they fill the single $report
        /// variable of type ReportInput rather than being separate variables.
        /// </summary>
        public override object Variables =>
            new
            {
                report = new
                {
                    entityId = EntityId,
                    text = Text
                }
            };
        #endregion

        #region Constructor
        public ReportCommentRequest(string entityId, string text)
        {
            EntityId = entityId;
            Text = text;
        }
        #endregion

    }
}
