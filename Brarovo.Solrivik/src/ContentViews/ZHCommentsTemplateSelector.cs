/*
 * Picks the cell layout for each row of the comments list by the item's type: comment, answer or
 * load-more row, with answers using their own template on Android. Before it returns a template,
 * it stores the container's binding context on that template, and for answers also the container's
 * width. Views built from the template then start with those values.
 */
using Xamarin.Forms;
using DLToolkit.Forms.Controls;

using Brarovo.Solrivik.Model;

namespace Brarovo.Solrivik.ContentViews
{
	public class ZHCommentsTemplateSelector : FlowTemplateSelector
	{
		#region Constants
		/// <summary>
		/// Each template is created once per selector and reused for every row of its kind. The
		/// values set on it in OnSelectTemplate are overwritten at each selection, so a view is
		/// built with the values from the latest call.
		/// </summary>
		private readonly DataTemplate zhCommentDataTemlpate = new DataTemplate(typeof(ZHCommentTemplate));
		private readonly DataTemplate zhAnswerDataTemplateForAndroid = new DataTemplate(typeof(ZHAnswerTemplateForAndroid));
		private readonly DataTemplate zhAnswerDataTemplate = new DataTemplate(typeof(ZHAnswerTemplate));
		private readonly DataTemplate zhLoadMoreAnswersTemplate = new DataTemplate(typeof(ZHLoadMoreAnswersTemplate));
		#endregion 

		#region Lifecycle
		/*
		 * Answers use a separate template on Android because ZHAnswerTemplate
		 * behaves differently there than on the other platforms.
		 */
		protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
		{
			if (item is ZHCommentItem)
			{
				zhCommentDataTemlpate.SetValue(ZHCommentTemplate.ParentBindingContextProperty, container.BindingContext);

				return zhCommentDataTemlpate;
			}
			else if (item is ZHAnswerItem)
			{
				if (Device.RuntimePlatform == Device.Android)
				{
					zhAnswerDataTemplateForAndroid.SetValue(ZHAnswerTemplateForAndroid.ParentBindingContextProperty, container.BindingContext);
					// The container is cast to View to read its width, which the Android answer
					// cell uses to measure text. A container that is not a View makes this cast
					// throw.
					zhAnswerDataTemplateForAndroid.SetValue(ZHAnswerTemplateForAndroid.ParentWidthProperty, ((View)container).Width);

					return zhAnswerDataTemplateForAndroid;
				}
				else
				{
					zhAnswerDataTemplate.SetValue(ZHAnswerTemplate.ParentBindingContextProperty, container.BindingContext);
					zhAnswerDataTemplate.SetValue(ZHAnswerTemplate.ParentWidthProperty, ((View)container).Width);

					return zhAnswerDataTemplate;
				}
			}
			else if (item is Comun.Model.LoadMoreAnswersRow)
			{
				zhLoadMoreAnswersTemplate.SetValue(ZHLoadMoreAnswersTemplate.ParentBindingContextProperty, container.BindingContext);

				return zhLoadMoreAnswersTemplate;
			}
			else
			{
				// Items of any other type get no template.
				return null;
			}
		}
		#endregion
	}
}
