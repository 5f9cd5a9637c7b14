using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Model;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public class BCSearchPageTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Built once per selector so all items of a kind share one template.
        /// </summary>
        private readonly DataTemplate observationTemplate = new DataTemplate(typeof(BCObservationView));
        private readonly DataTemplate observationSummaryTemplate = new DataTemplate(typeof(BCObservationSummaryView));
        private readonly DataTemplate ProjectTemplate = new DataTemplate(typeof(BCProjectView));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var itemModel = item as Comun.Model.ObservableObject;
            if (itemModel is ObservationItem)
            {
                return observationTemplate;
            }
            else if (itemModel is ObservationSummaryItem)
            {
                return observationSummaryTemplate;
            }
            // Any other item, including null or a non-ObservableObject, falls back to the project
            // card.
            return ProjectTemplate;
        }
    }

}
