/*
 * Chooses the row template for each entry of a flow list of comments: comment items, answer items
 * and load-more rows each get their own template. Before returning a template, the selector stamps
 * the list's binding context onto it, plus the container width for answers. Rows created from it
 * can then reach the view model.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Comun.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
	public class JoinLifeCommentsTemplateSelector : FlowTemplateSelector
    {
		readonly DataTemplate joinLifeCommentDataTemlpate = new DataTemplate(typeof(JoinLifeCommentTemplate));
		readonly DataTemplate joinLifeAnswerDataTemplateForAndroid = new DataTemplate(typeof(JoinLifeAnswerTemplate));
		readonly DataTemplate joinLifeAnswerDataTemplate = new DataTemplate(typeof(JoinLifeAnswerTemplate));
		readonly DataTemplate joinLifeLoadMoreAnswersTemplate = new DataTemplate(typeof(ZCHLoadMoreAnswersTemplate));

		/// <summary>
		/// The four templates are shared instances, so each SetValue overwrites the previous
		/// values, and views created afterwards get the most recent context and width. Any other
		/// item type gets null.
		/// </summary>
		protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
		{
			if(item is JoinLifeCommentItem)
			{
				joinLifeCommentDataTemlpate.SetValue(JoinLifeCommentTemplate.ParentBindingContextProperty, container.BindingContext);
			    return joinLifeCommentDataTemlpate;
			}
			if(item is JoinLifeAnswerItem)
			{
				// Both branches use JoinLifeAnswerTemplate with the same values; only the template
				// instance differs.
				if(Xamarin.Forms.Device.RuntimePlatform == "Android")
				{
					joinLifeAnswerDataTemplateForAndroid.SetValue(JoinLifeAnswerTemplate.ParentBindingContextProperty, container.BindingContext);
					joinLifeAnswerDataTemplateForAndroid.SetValue(JoinLifeAnswerTemplate.ParentWidthProperty, ((Xamarin.Forms.View)container).Width);
					return joinLifeAnswerDataTemplateForAndroid;
				}

	            joinLifeAnswerDataTemplate.SetValue(JoinLifeAnswerTemplate.ParentBindingContextProperty, container.BindingContext);
	            joinLifeAnswerDataTemplate.SetValue(JoinLifeAnswerTemplate.ParentWidthProperty, ((Xamarin.Forms.View)container).Width);
	            return joinLifeAnswerDataTemplate;
			}

			if(item is LoadMoreAnswersRow)
			{
				joinLifeLoadMoreAnswersTemplate.SetValue(ZCHLoadMoreAnswersTemplate.ParentBindingContextProperty, container.BindingContext);
				return joinLifeLoadMoreAnswersTemplate;
			}

			return null;
		}
	}
}
