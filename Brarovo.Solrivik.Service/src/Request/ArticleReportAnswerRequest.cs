/*
 * Wraps a GraphQL mutation that reports an answer. It sends the answer's id and the report text as
 * a required ReportInput and asks back the stored entity id and text.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleReportAnswerRequest : GraphQLRequest
    {
        /// <summary>
        /// Both setters are public, so the values can change after construction. Variables reads
        /// them at each access.
        /// </summary>
        public string EntityId { get; set; }
        public string Text { get; set; }
        public override string Query 
        { 
            get; 
        } = @"mutation ($report: ReportInput!) {
                          reportAnswer(report: $report) {
                            entityId
                            text
                          }
                        }";

        public override object Variables
          => new
          {
              report = new
              {
                  entityId = EntityId,
                  text = Text,
              }
          };

        public ArticleReportAnswerRequest(string entityId, string text) : base()
        {
            EntityId = entityId;
            Text = text;
        }
    }
}
