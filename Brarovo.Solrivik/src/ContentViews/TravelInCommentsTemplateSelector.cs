/*
 * Chooses the row template for a flow list that mixes comments, answers and load-more rows, by
 * checking each item's runtime type. Each of the four templates is built once per selector and
 * reused. Before returning one, the selector stamps the container's binding context onto it, and
 * for answers also the container's width, so the created row can reach the parent view model.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public class TravelInCommentsTemplateSelector : FlowTemplateSelector
    {
        /// <summary>
        /// One DataTemplate per row kind is kept for the selector's whole life. The factory lambda
        /// runs each time a row view is created, not here.
        /// </summary>
        private readonly DataTemplate travelInCommentDataTemlpate =
            new DataTemplate(() => new TravelInCommentTemplate());

        private readonly DataTemplate travelInAnswerDataTemplateForAndroid =
            new DataTemplate(() => new TravelInAnswerTemplateForAndroid());

        private readonly DataTemplate travelInAnswerDataTemplate =
            new DataTemplate(() => new TravelInAnswerTemplate());

        private readonly DataTemplate travelInLoadMoreAnswersTemplate =
            new DataTemplate(() => new TravelInLoadMoreAnswersTemplate());

        /// <summary>
        /// columnIndex is not used, so the choice depends only on the item's type. Items that match
        /// no branch, including null, get null.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            if (item is TravelInCommentItem)
            {
                // SetValue on a DataTemplate records a value that is applied to every view the
                // template creates later, so it must run before the template is returned. Because
                // the template is shared, each call overwrites the value left by the previous
                // call.
                travelInCommentDataTemlpate.SetValue(
                    TravelInCommentTemplate.ParentBindingContextProperty,
                    container.BindingContext);

                return travelInCommentDataTemlpate;
            }
            else if (item is TravelInAnswerItem)
            {
                // Android answers get their own view class, but both branches set the same two
                // values.
                if (Device.RuntimePlatform == Device.Android)
                {
                    travelInAnswerDataTemplateForAndroid.SetValue(
                        TravelInAnswerTemplateForAndroid.ParentBindingContextProperty,
                        container.BindingContext);

                    // The cast throws InvalidCastException if the container is not a View. Width
                    // is -1 until the container has been laid out.
                    travelInAnswerDataTemplateForAndroid.SetValue(
                        TravelInAnswerTemplateForAndroid.ParentWidthProperty,
                        ((View) container).Width);

                    return travelInAnswerDataTemplateForAndroid;
                }
                else
                {
                    travelInAnswerDataTemplate.SetValue(
                        TravelInAnswerTemplate.ParentBindingContextProperty,
                        container.BindingContext);

                    travelInAnswerDataTemplate.SetValue(
                        TravelInAnswerTemplate.ParentWidthProperty,
                        ((View)container).Width);

                    return travelInAnswerDataTemplate;
                }
            }
            else if (item is LoadMoreAnswersRow)
            {
                travelInLoadMoreAnswersTemplate.SetValue(
                    TravelInLoadMoreAnswersTemplate.ParentBindingContextProperty,
                    container.BindingContext);

                return travelInLoadMoreAnswersTemplate;
            }
            else return null;
        }
    }
}
