/*
 * Chooses the flow-list cell template for each item by its runtime type: comment items, answer
 * items and load-more rows each map to a DataTemplate built once per selector instance. Before
 * returning a template, the selector calls SetValue on it to store the container's binding
 * context, and for answers also the container's current width, so cells created from that template
 * receive those values. Answers use a separate template type on Android.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public class JournalCommentsTemplateSelector : FlowTemplateSelector
    {
        readonly DataTemplate journalCommentDataTemlpate = new DataTemplate(typeof(JournalCommentTemplate));

        readonly DataTemplate journalAnswerDataTemplateForAndroid =
            new DataTemplate(typeof(JournalAnswerTemplateForAndroid));

        readonly DataTemplate journalAnswerDataTemplate =
            new DataTemplate(typeof(JournalAnswerTemplate));

        readonly DataTemplate journalLoadMoreAnswersTemplate =
            new DataTemplate(typeof(JournalLoadMoreAnswersTemplate));

        /// <summary>
        /// Checks run in order: comment, then answer, then load-more row. Each template is shared,
        /// so every call overwrites the values stored on it with the current container's context
        /// and width.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            if (item is JournalCommentItem)
            {
                journalCommentDataTemlpate.SetValue(JournalCommentTemplate.ParentBindingContextProperty,
                    container.BindingContext);
                return journalCommentDataTemlpate;
            }

            if (item is JournalAnswerItem)
            {
                // Compares against the platform string, so any platform other than Android takes
                // the general answer template below.
                if (Device.RuntimePlatform == "Android")
                {
                    journalAnswerDataTemplateForAndroid.SetValue(
                        JournalAnswerTemplateForAndroid.ParentBindingContextProperty,
                        container.BindingContext
                    );
                    // The width is read when the template is chosen, so a container that has not
                    // been laid out yet can pass a non-positive width.
                    journalAnswerDataTemplateForAndroid.SetValue(JournalAnswerTemplateForAndroid.ParentWidthProperty,
                        ((View) container).Width);

                    return journalAnswerDataTemplateForAndroid;
                }

                journalAnswerDataTemplate.SetValue(JournalAnswerTemplate.ParentBindingContextProperty,
                    container.BindingContext);
                journalAnswerDataTemplate.SetValue(JournalAnswerTemplate.ParentWidthProperty, ((View) container).Width);
                return journalAnswerDataTemplate;
            }

            if (item is LoadMoreAnswersRow)
            {
                journalLoadMoreAnswersTemplate.SetValue(JournalLoadMoreAnswersTemplate.ParentBindingContextProperty,
                    container.BindingContext);
                return journalLoadMoreAnswersTemplate;
            }


            // Items of any other type get no template.
            return null;
        }
    }
}
