/*
 * Chooses the row view for each item of a DLToolkit flow list: comments, answers and load-more
 * rows each map to one cached DataTemplate, which first receives the container's binding context
 * and, for answers, its width.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Comun.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
	public class ZCHCommentsTemplateSelector : FlowTemplateSelector
    {
		readonly DataTemplate zchCommentDataTemlpate = new DataTemplate(typeof(ZCHCommentTemplate));
		readonly DataTemplate zchAnswerDataTemplateForAndroid = new DataTemplate(typeof(ZCHAnswerTemplateForAndroid));
		readonly DataTemplate zchAnswerDataTemplate = new DataTemplate(typeof(ZCHAnswerTemplate));
		readonly DataTemplate zchLoadMoreAnswersTemplate = new DataTemplate(typeof(ZCHLoadMoreAnswersTemplate));

		protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
		{
			if(item is ZCHCommentItem)
			{
				// Templates are shared, so each call overwrites the prior value; views created
				// afterwards get the latest context.
				zchCommentDataTemlpate.SetValue(ZCHCommentTemplate.ParentBindingContextProperty, container.BindingContext);
			    return zchCommentDataTemlpate;
			}
			if(item is ZCHAnswerItem)
			{
				// Android answers use their own view type; any other platform takes the template
				// below.
				if(Xamarin.Forms.Device.RuntimePlatform == "Android")
				{
					zchAnswerDataTemplateForAndroid.SetValue(ZCHAnswerTemplateForAndroid.ParentBindingContextProperty, container.BindingContext);
					// Container must be a View for this cast; its current Width lets the answer
					// size itself to the list.
					zchAnswerDataTemplateForAndroid.SetValue(ZCHAnswerTemplateForAndroid.ParentWidthProperty, ((Xamarin.Forms.View)container).Width);
					return zchAnswerDataTemplateForAndroid;
				}

	            zchAnswerDataTemplate.SetValue(ZCHAnswerTemplate.ParentBindingContextProperty, container.BindingContext);
	            zchAnswerDataTemplate.SetValue(ZCHAnswerTemplate.ParentWidthProperty, ((Xamarin.Forms.View)container).Width);
	            return zchAnswerDataTemplate;
			}

			if(item is LoadMoreAnswersRow)
			{
				zchLoadMoreAnswersTemplate.SetValue(ZCHLoadMoreAnswersTemplate.ParentBindingContextProperty, container.BindingContext);
				return zchLoadMoreAnswersTemplate;
			}

			// Any other item type gets no template.
			return null;
		}
	}
}
