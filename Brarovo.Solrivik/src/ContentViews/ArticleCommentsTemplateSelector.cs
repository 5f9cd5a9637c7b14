/*
 * Picks the row view for each item in a flow list by its runtime type: comments, answers and "load
 * more answers" rows each get their own view type. Before returning a template, it stores the
 * container's binding context, and for answers also the container's width, on that template so the
 * views it creates receive them.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Comun.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews {
    public class ArticleCommentsTemplateSelector : FlowTemplateSelector
    {

        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            if (item is CommentItem)
            {
                // The template instance is shared, so each call overwrites the value set on the
                // previous call.
                articleCommentDataTemlpate.SetValue(ArticleCommentTemplate.ParentBindingContextProperty, container.BindingContext);
                return articleCommentDataTemlpate;
            }
            if (item is AnswerItem)
            {
				// Android uses its own answer view type. Both branches pass the same parent
				// context and width.
				if (Device.RuntimePlatform == Device.Android)
				{
                    articleAnswerDataTemplateForAndroid.SetValue(ArticleAnswerTemplateForAndroid.ParentBindingContextProperty, container.BindingContext);
                    // The cast throws if the container is not a VisualElement.
                    articleAnswerDataTemplateForAndroid.SetValue(ArticleAnswerTemplateForAndroid.ParentWidthProperty, ((VisualElement)container).Width);
					return articleAnswerDataTemplateForAndroid;
				}
				else
				{
					articleAnswerDataTemplate.SetValue(ArticleAnswerTemplate.ParentBindingContextProperty, container.BindingContext);
					articleAnswerDataTemplate.SetValue(ArticleAnswerTemplate.ParentWidthProperty, ((VisualElement)container).Width);
					return articleAnswerDataTemplate;
				}
            }
            if (item is LoadMoreAnswersRow) 
            {
                articleLoadMoreAnswersTemplate.SetValue(ArticleLoadMoreAnswersTemplate.ParentBindingContextProperty, container.BindingContext);
                return articleLoadMoreAnswersTemplate;
            }
            // Items of any other type get no template here.
            return null;
        }

        /// <summary>
        /// Each template is created once and reused for every matching item.
        /// </summary>
        readonly DataTemplate articleCommentDataTemlpate = new DataTemplate(typeof(ArticleCommentTemplate));
        readonly DataTemplate articleAnswerDataTemplateForAndroid = new DataTemplate(typeof(ArticleAnswerTemplateForAndroid));
	    readonly DataTemplate articleAnswerDataTemplate = new DataTemplate(typeof(ArticleAnswerTemplate));
        readonly DataTemplate articleLoadMoreAnswersTemplate = new DataTemplate(typeof(ArticleLoadMoreAnswersTemplate));
    }
}
