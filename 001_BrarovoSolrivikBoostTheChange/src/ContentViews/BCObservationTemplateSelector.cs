using Brarovo.Solrivik.BoostTheChange.ContentViews.Observation;
using Brarovo.Solrivik.BoostTheChange.Model;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    /// <summary>
    /// Chooses one of eight observation views from three flags: summary or regular kind, selection
    /// button shown, last entry.
    /// </summary>
    public class BCObservationTemplateSelector : DataTemplateSelector
    {
        private CategoryItem categoryItem;

        private bool radioButtonVisible;

        /// <summary>
        /// Templates are built once per selector and reused for every item.
        /// </summary>
        private readonly DataTemplate observationTemplate = new DataTemplate(typeof(BCObservationView));
        private readonly DataTemplate observationLastTemplate = new DataTemplate(typeof(BCObservationLastView));
        private readonly DataTemplate observationRadioTemplate = new DataTemplate(typeof(BCObservationRadioView));
        private readonly DataTemplate observationRadioLastTemplate = new DataTemplate(typeof(BCObservationRadioLastView));

        private readonly DataTemplate observationSummaryRadioTemplate = new DataTemplate(typeof(BCObservationSummaryRadioView));
        private readonly DataTemplate observationSummaryRadioLastTemplate = new DataTemplate(typeof(BCObservationSummaryRadioLastView));
        private readonly DataTemplate observationSummaryTemplate = new DataTemplate(typeof(BCObservationSummaryView));
        private readonly DataTemplate observationSummaryLastTemplate = new DataTemplate(typeof(BCObservationSummaryLastView));


        public BCObservationTemplateSelector(CategoryItem categoryItem, bool radioButtonVisible)
        {
            this.categoryItem = categoryItem;
            this.radioButtonVisible = radioButtonVisible;
        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var observationItem = item as ObservationBaseItem;

            DataTemplate result = null;

            bool isLast = false;

            // The last entry is the first item of the final group in the list's source, so the
            // container must be a ScrollableFlowListView whose groups are
            // ObservableCollection<object>.
            var itemObservation = (container as Comun.Controls.ScrollableFlowListView).ItemsSource.Cast<object>().LastOrDefault() as System.Collections.ObjectModel.ObservableCollection<object>;
            var lastObservation = itemObservation?.FirstOrDefault();

            // Reference comparison: only that exact instance gets the last-entry look.
            if (observationItem == lastObservation)
            {
                isLast = true;
            }

            var observationId = Comun.Services.ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString();
            var observationSummary = Comun.Services.ConfigurationFacade.Configuration.BoostTheChange["observationSummaryStructureId"].ToString();
            // Summary is checked first, so a kind matching both identifiers gets the summary view.
            if (observationItem.StructureId == observationSummary)
            {
                if (isLast)
                {
                    result = radioButtonVisible ? observationSummaryRadioLastTemplate : observationSummaryLastTemplate;
                }
                else
                {
                    result = radioButtonVisible ? observationSummaryRadioTemplate : observationSummaryTemplate;
                }
            }
            else
            if (observationItem.StructureId == observationId)
            {
                if (isLast)
                {
                    result = radioButtonVisible ? observationRadioLastTemplate : observationLastTemplate;
                }
                else
                {
                    result = radioButtonVisible ? observationRadioTemplate : observationTemplate;
                }
            }
  

            // The category is set on the shared template, so every view built from it receives the
            // same category.
            result.SetValue(BCObservationBaseView.CategoryItemProperty, this.categoryItem);
            return result;
        }
    }
}
