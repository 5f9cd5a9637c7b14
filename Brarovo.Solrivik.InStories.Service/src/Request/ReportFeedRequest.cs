/*
 * Builds the mutation that reports a content item with a text, returning the new report's id,
 * content id, text and status.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class ReportFeedRequest : GraphQLRequest
    {
        #region Properties
        public string ContentId { get; set; }
        public string Text { get; set; }
        public override string Query => @"mutation ($reportContent: CreateReportContentInput!) {
                          createContentReport(input: $reportContent) {
                            id
                            contentId
                            text
                            status
                          }}";

        /// <summary>
        /// Wraps content id and text in the reportContent object, whose name matches $reportContent
        /// in Query so the pair fills that one input variable.
        /// </summary>
        public override object Variables =>
            new
            {
                reportContent = new
                {
                    contentId = ContentId,
                    text = Text
                }
            };
        #endregion

        #region Constructor
        public ReportFeedRequest(string contentId, string text)
        {
            ContentId = contentId;
            Text = text;
        }
        #endregion

    }
}
