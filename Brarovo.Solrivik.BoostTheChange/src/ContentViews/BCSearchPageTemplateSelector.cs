/*
 * Chooses the view for each search result from its model's runtime type: observations and
 * observation summaries get their own views, anything else the project view.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Model;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public class BCSearchPageTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Built once per selector and reused for every matching item.
        /// </summary>
        private readonly Xamarin.Forms.DataTemplate observationTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationView));
        private readonly Xamarin.Forms.DataTemplate observationSummaryTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationSummaryView));
        private readonly Xamarin.Forms.DataTemplate ProjectTemplate = new Xamarin.Forms.DataTemplate(typeof(BCProjectView));

        protected override Xamarin.Forms.DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A null or non-ObservableObject item casts to null, fails both checks and gets the
            // project template.
            var itemModel = item as Comun.Model.ObservableObject;
            if (itemModel is ObservationItem)
            {
                return observationTemplate;
            }
            else if (itemModel is ObservationSummaryItem)
            {
                return observationSummaryTemplate;
            }
            return ProjectTemplate;
        }
    }

}
