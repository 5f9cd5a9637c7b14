/*
 * Picks the row template for a flow list of ZDT comments. Comments get ZDTCommentTemplate, answers
 * get one of two answer templates depending on the platform, and load-more rows get the ZCH
 * load-more template. Each returned template first receives the list's binding context, and answer
 * templates also receive the container's current width.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Comun.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
	public class ZDTCommentsTemplateSelector : FlowTemplateSelector
    {
		readonly DataTemplate zdtCommentDataTemlpate = new DataTemplate(typeof(ZDTCommentTemplate));
		readonly DataTemplate zdtAnswerDataTemplateForAndroid = new DataTemplate(typeof(ZDTAnswerTemplateForAndroid));
		readonly DataTemplate zdtAnswerDataTemplate = new DataTemplate(typeof(ZDTAnswerTemplate));
		readonly DataTemplate zdtLoadMoreAnswersTemplate = new DataTemplate(typeof(ZCHLoadMoreAnswersTemplate));

		/// <summary>
		/// Templates are reused across calls, so the values set here replace those of the previous
		/// call; an unmatched item gets null.
		/// </summary>
		protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
		{
			if(item is ZDTCommentItem)
			{
				zdtCommentDataTemlpate.SetValue(ZDTCommentTemplate.ParentBindingContextProperty, container.BindingContext);
			    return zdtCommentDataTemlpate;
			}
			if(item is ZDTAnswerItem)
			{
				// Android answers use ZDTAnswerTemplateForAndroid; every other platform uses
				// ZDTAnswerTemplate.
				if(Xamarin.Forms.Device.RuntimePlatform == "Android")
				{
					zdtAnswerDataTemplateForAndroid.SetValue(ZDTAnswerTemplateForAndroid.ParentBindingContextProperty, container.BindingContext);
					zdtAnswerDataTemplateForAndroid.SetValue(ZDTAnswerTemplateForAndroid.ParentWidthProperty, ((Xamarin.Forms.View)container).Width);
					return zdtAnswerDataTemplateForAndroid;
				}

	            zdtAnswerDataTemplate.SetValue(ZDTAnswerTemplate.ParentBindingContextProperty, container.BindingContext);
	            zdtAnswerDataTemplate.SetValue(ZDTAnswerTemplate.ParentWidthProperty, ((Xamarin.Forms.View)container).Width);
	            return zdtAnswerDataTemplate;
			}

			if(item is LoadMoreAnswersRow)
			{
				zdtLoadMoreAnswersTemplate.SetValue(ZCHLoadMoreAnswersTemplate.ParentBindingContextProperty, container.BindingContext);
				return zdtLoadMoreAnswersTemplate;
			}

			return null;
		}
	}
}
