/*
 * Files a report against a content item with the createContentReport mutation. Variables nests
 * ContentId and Text under reportContent, the name Query declares, and the server answers with the
 * report's id, content id, text and status.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleReportContentRequest : GraphQLRequest
    {
        public string ContentId { get; set; }
        public string Text { get; set; }

        public override string Query => @"mutation ($reportContent: CreateReportContentInput!) {
                          createContentReport(input: $reportContent) {
                            id
                            contentId
                            text
                            status
                          }}";

        public override object Variables => new
        {
            reportContent = new { contentId = ContentId, text = Text }
        };

        /// <summary>
        /// The setters stay public, so the values can change after construction; Variables reads
        /// them again each time it is accessed.
        /// </summary>
        public ArticleReportContentRequest(string contentId, string text)
        {
            ContentId = contentId;
            Text = text;
        }
    }
}
