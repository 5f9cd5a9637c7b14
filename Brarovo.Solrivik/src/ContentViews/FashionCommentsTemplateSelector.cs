/*
 * Chooses the row view for a flow list of fashion comments by the runtime type of each item, so
 * comments, answers and load-more rows each get their own template. The four templates are built
 * once and reused. Before returning one, the selector stores the container's binding context on
 * it, and for answers also the container's width, so each created view can reach the parent list's
 * data.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Model;
using Xamarin.Forms.Xaml;
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.ContentViews
{
	public class FashionCommentsTemplateSelector : FlowTemplateSelector
	{
        /// <summary>
        /// Each template is shared by every row it is chosen for, so a value set on it in
        /// OnSelectTemplate applies to each view it creates afterwards.
        /// </summary>
        private readonly DataTemplate fashionCommentDataTemlpate;
        private readonly DataTemplate fashionAnswerDataTemplateForAndroid;
        private readonly DataTemplate fashionAnswerDataTemplate;
        private readonly DataTemplate fashionLoadMoreAnswersTemplate;
        
        public FashionCommentsTemplateSelector()
		{
            fashionCommentDataTemlpate = new DataTemplate(typeof(FashionCommentTemplate));
            fashionAnswerDataTemplateForAndroid = new DataTemplate(typeof(FashionAnswerTemplateForAndroid));
            fashionAnswerDataTemplate = new DataTemplate(typeof(FashionAnswerTemplate));
            fashionLoadMoreAnswersTemplate = new DataTemplate(typeof(FashionLoadMoreAnswersTemplate));
		}

		/// <summary>
		/// For an item of any other type this returns null, so no template is chosen.
		/// </summary>
		protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            if (item is FashionCommentItem)
            {
                // DataTemplate.SetValue records a value that is applied to each view the template
                // creates, which hands the comment row the list container's binding context.
                fashionCommentDataTemlpate.SetValue(FashionCommentTemplate.ParentBindingContextProperty, (container).BindingContext);
                return fashionCommentDataTemlpate;
            }

            if (item is FashionAnswerItem)
            {
                // Android answers use a separate view type, and both variants receive the same two
                // values.
                if (Device.RuntimePlatform == Device.Android)
                {
                    fashionAnswerDataTemplateForAndroid.SetValue(FashionAnswerTemplateForAndroid.ParentBindingContextProperty, (container).BindingContext);
                    // Width is read at selection time, so a row created before layout can receive
                    // the container's unmeasured width, which is -1 in Xamarin.Forms.
                    fashionAnswerDataTemplateForAndroid.SetValue(FashionAnswerTemplateForAndroid.ParentWidthProperty, (container as View).Width);

                    return fashionAnswerDataTemplateForAndroid;
                }
                else
                {
                    fashionAnswerDataTemplate.SetValue(FashionAnswerTemplate.ParentBindingContextProperty, (container).BindingContext);
                    fashionAnswerDataTemplate.SetValue(FashionAnswerTemplate.ParentWidthProperty, (container as View).Width);

                    return fashionAnswerDataTemplate;
                }
            }
            if (item is LoadMoreAnswersRow)
            {
                fashionLoadMoreAnswersTemplate.SetValue(FashionLoadMoreAnswersTemplate.ParentBindingContextProperty, (container).BindingContext);
                return fashionLoadMoreAnswersTemplate;
            }
            return null;
        }
    }
}
