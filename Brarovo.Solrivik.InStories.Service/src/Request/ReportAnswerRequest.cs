/*
 * Reports an answer with a text. The constructor stores the answer id and the text, and Variables
 * nests them in $report, which the query declares non-null. The reply echoes both fields back.
 */
using Brarovo.Solrivik.Comun.Model;
using System.Dynamic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class ReportAnswerRequest : GraphQLRequest
    {
        public string EntityId { get; set; }
        public string Text { get; set; }

        public override string Query => @"mutation ($report: ReportInput!) {
                          reportAnswer(report: $report) {
                            entityId
                            text
                          }
                        }";

        public override object Variables => new
        {
            report = new
            {
                entityId = EntityId,
                text = Text,
            }
        };

        public ReportAnswerRequest(string entityId, string text)
        {
            EntityId = entityId;
            Text = text;
        }
    }
}
