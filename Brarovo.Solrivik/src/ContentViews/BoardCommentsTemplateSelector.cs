/*
 * Picks the view template for each row of a flow list by the item's type, with a separate answer
 * template on Android. Each template is created once per selector and reused for every matching
 * row. Before a template is returned, the container's binding context, and for answers its width,
 * is set on it. Items of any other type get null.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
	public class BoardCommentsTemplateSelector : FlowTemplateSelector
	{
		/// <summary>
		/// Values set on these shared templates carry over to views built from them afterwards.
		/// </summary>
		private readonly DataTemplate boardCommentDataTemlpate = new DataTemplate(typeof(BoardCommentTemplate));
		private readonly DataTemplate boardAnswerDataTemplateForAndroid = new DataTemplate(typeof(BoardAnswerTemplateForAndroid));
        private readonly DataTemplate boardAnswerDataTemplate = new DataTemplate(typeof(BoardAnswerTemplate));
		private readonly DataTemplate boardLoadMoreAnswersTemplate = new DataTemplate(typeof(BoardLoadMoreAnswersTemplate));
		protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
		{
			if (item is BoardCommentItem)
			{
				boardCommentDataTemlpate.SetValue(BoardCommentTemplate.ParentBindingContextProperty, container.BindingContext);

				return boardCommentDataTemlpate;
			}

			if (item is BoardAnswerItem)
			{
				// Only the exact platform string "Android" takes this branch.
				if (Device.RuntimePlatform == "Android")
				{
					boardAnswerDataTemplateForAndroid.SetValue(BoardAnswerTemplateForAndroid.ParentBindingContextProperty, container.BindingContext);
                    // The cast requires the container to be a View, and Width is read at selection
                    // time.
                    boardAnswerDataTemplateForAndroid.SetValue(BoardAnswerTemplateForAndroid.ParentWidthProperty, ((View)container).Width);
					return boardAnswerDataTemplateForAndroid;
				}
				else
				{
					boardAnswerDataTemplate.SetValue(BoardAnswerTemplate.ParentBindingContextProperty, container.BindingContext);
					boardAnswerDataTemplate.SetValue(BoardAnswerTemplate.ParentWidthProperty, ((View)container).Width);
					return boardAnswerDataTemplate;
				}
			}

			if(item is LoadMoreAnswersRow)
			{
				boardLoadMoreAnswersTemplate.SetValue(BoardLoadMoreAnswersTemplate.ParentBindingContextProperty, container.BindingContext);

				return boardLoadMoreAnswersTemplate;
			}

			return null;  
		}
	}
}
