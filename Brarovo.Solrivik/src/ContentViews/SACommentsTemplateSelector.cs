/*
 * Picks the view template for each item of a flow list: comments, answers and load-more rows, with
 * a separate answer template on Android. Before a template is returned, the container's binding
 * context, and for answers its current width, are set on it so the views it creates receive them.
 * Any other item type yields null. Each kind has one template instance for the selector's
 * lifetime, so each call overwrites what the previous call set.
 */
using Xamarin.Forms;
using DLToolkit.Forms.Controls;

using Brarovo.Solrivik.Model;

namespace Brarovo.Solrivik.ContentViews
{
	public class SACommentsTemplateSelector : FlowTemplateSelector
	{
		#region Constants
		/// <summary>
		/// Created once and reused on every call; values set on it apply to views created from it
		/// afterwards.
		/// </summary>
		private readonly DataTemplate saCommentDataTemlpate = new DataTemplate(typeof(SACommentTemplate));
		private readonly DataTemplate saAnswerDataTemplateForAndroid = new DataTemplate(typeof(SAAnswerTemplateForAndroid));
		private readonly DataTemplate saAnswerDataTemplate = new DataTemplate(typeof(SAAnswerTemplate));
		private readonly DataTemplate saLoadMoreAnswersTemplate = new DataTemplate(typeof(SALoadMoreAnswersTemplate));
		#endregion 

		#region Lifecycle
		/*
		 * Answers use a separate template on Android because SAAnswerTemplate
		 * behaves differently there than on the other platforms.
		 */
		protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
		{
			if (item is SACommentItem)
			{
				saCommentDataTemlpate.SetValue(SACommentTemplate.ParentBindingContextProperty, container.BindingContext);

				return saCommentDataTemlpate;
			}
			else if (item is SAAnswerItem)
			{
				if (Device.RuntimePlatform == Device.Android)
				{
					saAnswerDataTemplateForAndroid.SetValue(SAAnswerTemplateForAndroid.ParentBindingContextProperty, container.BindingContext);
					// The container must be a View or this cast throws; Width is read at selection
					// time.
					saAnswerDataTemplateForAndroid.SetValue(SAAnswerTemplateForAndroid.ParentWidthProperty, ((View)container).Width);

					return saAnswerDataTemplateForAndroid;
				}
				else
				{
					saAnswerDataTemplate.SetValue(SAAnswerTemplate.ParentBindingContextProperty, container.BindingContext);
					saAnswerDataTemplate.SetValue(SAAnswerTemplate.ParentWidthProperty, ((View)container).Width);

					return saAnswerDataTemplate;
				}
			}
			else if (item is Comun.Model.LoadMoreAnswersRow)
			{
				saLoadMoreAnswersTemplate.SetValue(SALoadMoreAnswersTemplate.ParentBindingContextProperty, container.BindingContext);

				return saLoadMoreAnswersTemplate;
			}
			else
			{
				return null;
			}
		}
		#endregion
	}
}
