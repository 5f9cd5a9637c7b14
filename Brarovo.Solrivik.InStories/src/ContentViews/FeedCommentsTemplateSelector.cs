/*
 * Picks the row template for each comment list item and gives it the list's binding context, from
 * which the rows read their commands.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.InStories.Model;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// Rows of a publication's comments: comments, answers and the "see more answers" row.
    /// </summary>
    public class FeedCommentsTemplateSelector : FlowTemplateSelector
    {
        /// <summary>
        /// The three templates are built once and shared by all rows. SetValue below overwrites
        /// their ParentBindingContext on every pick, so views created afterwards get the current
        /// container's context.
        /// </summary>
        private readonly DataTemplate commentTemplate = new DataTemplate(() => new FeedCommentTemplate(false));
        private readonly DataTemplate answerTemplate = new DataTemplate(() => new FeedCommentTemplate(true));
        private readonly DataTemplate loadMoreAnswersTemplate = new DataTemplate(typeof(LoadMoreAnswersTemplate));

        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            // Checked first. Any other item that isn't an answer, including items that aren't a
            // FeedCommentRowItem, gets the comment template.
            if (item is LoadMoreAnswersRow)
            {
                loadMoreAnswersTemplate.SetValue(LoadMoreAnswersTemplate.ParentBindingContextProperty, container.BindingContext);
                return loadMoreAnswersTemplate;
            }

            DataTemplate template = item is FeedCommentRowItem row && row.IsAnswer ? answerTemplate : commentTemplate;
            template.SetValue(BaseTemplate.ParentBindingContextProperty, container.BindingContext);
            return template;
        }
    }
}
