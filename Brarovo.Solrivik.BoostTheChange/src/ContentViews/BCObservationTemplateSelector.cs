/*
 * Chooses the view template for each row of an observation list. The constructor fixes a category
 * item and whether radio buttons show; for each row, OnSelectTemplate compares the item's
 * StructureId with two ids from configuration to choose a summary or a plain observation layout.
 * It then picks the "last" variant for the first item of the final group in the container's items
 * source, and the radio variant when radio buttons are visible. The category item is set on the
 * chosen template before it is returned.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews.Observation;
using Brarovo.Solrivik.BoostTheChange.Model;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public class BCObservationTemplateSelector : DataTemplateSelector
    {
        private CategoryItem categoryItem;

        private bool radioButtonVisible;

        /// <summary>
        /// Eight templates, one per combination of summary or plain, last or not, and radio or not,
        /// are built once per selector and shared by every row that selects them.
        /// </summary>
        private readonly Xamarin.Forms.DataTemplate observationTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationView));
        private readonly Xamarin.Forms.DataTemplate observationLastTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationLastView));
        private readonly Xamarin.Forms.DataTemplate observationRadioTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationRadioView));
        private readonly Xamarin.Forms.DataTemplate observationRadioLastTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationRadioLastView));

        private readonly Xamarin.Forms.DataTemplate observationSummaryRadioTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationSummaryRadioView));
        private readonly Xamarin.Forms.DataTemplate observationSummaryRadioLastTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationSummaryRadioLastView));
        private readonly Xamarin.Forms.DataTemplate observationSummaryTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationSummaryView));
        private readonly Xamarin.Forms.DataTemplate observationSummaryLastTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationSummaryLastView));


        public BCObservationTemplateSelector(CategoryItem categoryItem, bool radioButtonVisible)
        {
            this.categoryItem = categoryItem;
            this.radioButtonVisible = radioButtonVisible;
        }
        protected override Xamarin.Forms.DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var observationItem = item as ObservationBaseItem;

            Xamarin.Forms.DataTemplate result = null;

            bool isLast = false;

            // Treats the items source as a sequence of groups and takes the final group; if that
            // group is not an ObservableCollection<object>, the result is null and lastObservation
            // is null too.
            var itemObservation = (container as Comun.Controls.ScrollableFlowListView).ItemsSource.Cast<object>().LastOrDefault() as System.Collections.ObjectModel.ObservableCollection<object>;
            // With groups [[a, b], [c, d]], item c is marked last, not d.
            var lastObservation = itemObservation?.FirstOrDefault();

            if (observationItem == lastObservation)
            {
                isLast = true;
            }

            // Both structure ids are read from configuration on every call.
            var observationId = Comun.Services.ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString();
            var observationSummary = Comun.Services.ConfigurationFacade.Configuration.BoostTheChange["observationSummaryStructureId"].ToString();
            // The summary id is tested first, so it decides the layout if both ids are equal.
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
  

            // Values set on a DataTemplate are applied to each view it creates, so every row from
            // this template receives the same category item.
            result.SetValue(BCObservationBaseView.CategoryItemProperty, this.categoryItem);
            return result;
        }
    }
}
