/*
 * Chooses the row view for each item of a flow list of comments, answers and load-more rows, based
 * on the item's runtime type. Four templates are built once and reused. On each selection, the
 * chosen template is stamped with the container's binding context, and the answer templates also
 * get the container's width.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public class InquietosCommentsTemplateSelector : FlowTemplateSelector
    {
        /// <summary>
        /// These are shared by all rows, so a value set on a template here is overwritten by each
        /// later selection and holds the last container's value.
        /// </summary>
        readonly DataTemplate inquietosCommentDataTemlpate;
        readonly DataTemplate inquietosAnswerDataTemplateForAndroid;
        readonly DataTemplate inquietosAnswerDataTemplate;
        readonly DataTemplate inquietosLoadMoreAnswersTemplate;

        public InquietosCommentsTemplateSelector()
        {
            inquietosCommentDataTemlpate = new DataTemplate(typeof(InquietosCommentTemplate));
            inquietosAnswerDataTemplateForAndroid = new DataTemplate(typeof(InquietosAnswerTemplateForAndroid));
            inquietosAnswerDataTemplate = new DataTemplate(typeof(InquietosAnswerTemplate));
            inquietosLoadMoreAnswersTemplate = new DataTemplate(typeof(InquietosLoadMoreAnswersTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            // The type checks run in order, and an item that matches none of them gets null.
            if (item is InquietoCommentItem)
            {
                // Calling SetValue on a DataTemplate applies the value to each view it creates, so
                // the comment row can reach the list's own context as well as its item.
                inquietosCommentDataTemlpate.SetValue(InquietosCommentTemplate.ParentBindingContextProperty, container.BindingContext);
                return inquietosCommentDataTemlpate;
            }
            else if (item is InquietoAnswerItem)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    inquietosAnswerDataTemplateForAndroid.SetValue(InquietosAnswerTemplateForAndroid.ParentBindingContextProperty, container.BindingContext);
                    // The container is cast to View, so it must be one here; its current Width is
                    // passed to the answer view.
                    inquietosAnswerDataTemplateForAndroid.SetValue(InquietosAnswerTemplateForAndroid.ParentWidthProperty, ((View)container).Width);
                    return inquietosAnswerDataTemplateForAndroid;
                }
                else
                {
                    inquietosAnswerDataTemplate.SetValue(InquietosAnswerTemplate.ParentBindingContextProperty, container.BindingContext);
                    inquietosAnswerDataTemplate.SetValue(InquietosAnswerTemplate.ParentWidthProperty, ((View)container).Width);
                    return inquietosAnswerDataTemplate;
                }
            }
            else if (item is LoadMoreAnswersRow)
            {
                inquietosLoadMoreAnswersTemplate.SetValue(InquietosLoadMoreAnswersTemplate.ParentBindingContextProperty, container.BindingContext);
                return inquietosLoadMoreAnswersTemplate;
            }
            return null;
        }
    }
}
