/*
 * Gathers pages of observation results into one observable list. Each raw entry becomes an
 * ObservationItem or an ObservationSummaryItem, depending on which of two configured structure ids
 * its StructureId matches. The constructor loads the first page and Add appends later ones.
 * HasMoreItems and TotalElements are overwritten on each call, so they describe only the latest
 * page.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.ObjectModel;
using System.Linq;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class BCObservationPageItem : ObservableObject
    {
        public bool HasMoreItems { get; private set; }

        public int TotalElements { get; private set; }

        public ObservableCollection<ObservationBaseItem> ObservationItems { get; } = new ObservableCollection<ObservationBaseItem>();

        public BCObservationPageItem(ObservationPageItem observationPageItem, int pageSize)
        {
            Add(observationPageItem, pageSize);
        }

        public void Add(ObservationPageItem observationPageItem, int pageSize)
        {
            // A page counts as full when its item count equals pageSize. With pageSize 12, 12
            // items give true and 7 give false. A null page or null Items compares null with 12,
            // which gives false.
            HasMoreItems = observationPageItem?.Items?.Count() == pageSize; //Si hay 12 ideas en un listado de 12 pongo HasMoreItems = True y lo vuelvo a llamar si hace falta.
            TotalElements = observationPageItem?.PageInfo?.TotalElements ?? 0;

            if (observationPageItem == null || observationPageItem.Items.IsNullOrEmpty()) return;

            var observationStructureId = ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString();
            var summaryStructureID = ConfigurationFacade.Configuration.BoostTheChange["observationSummaryStructureId"].ToString();
            
            foreach (var observationResume in observationPageItem.Items.Where(f => f?.Content != null))
            {
                // Entries whose StructureId matches neither configured id are dropped. Null
                // entries and entries with null Content were already removed by the filter above.
                if (observationResume.StructureId.Equals(observationStructureId))
                {
                    ObservationItems.Add(new ObservationItem(observationResume));
                }
                else if (observationResume.StructureId.Equals(summaryStructureID))
                {
                    ObservationItems.Add(new ObservationSummaryItem(observationResume));
                }
            }
        }
    }
}
