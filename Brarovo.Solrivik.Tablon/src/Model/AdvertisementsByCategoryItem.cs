/*
 * Turns a grouped advertisement count from the service into a list row with the category id, its
 * localized name and the count. It can also build one extra row that totals a set of such rows,
 * and that total row is the one with an empty IdCategory.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Tablon.Service.Model;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class AdvertisementsByCategoryItem
    {
        public string IdCategory { get; private set; }
        public int Count { get; private set; }
        public string Category { get; private set; }

        private AdvertisementsByCategoryItem()
        {
        }

        public AdvertisementsByCategoryItem(AdvertisementsGroup advertisementsGroup)
        {
            IdCategory = advertisementsGroup.Id;
            Count = advertisementsGroup.Count;
            Category = advertisementsGroup.Category.Name.ToString();
        }

        /// <summary>
        /// Sums Count over the input rows, so rows of 3, 5 and 2 give 10, and an empty sequence
        /// gives 0. The private constructor is used so the private setters can be filled from an
        /// object initializer.
        /// </summary>
        public static AdvertisementsByCategoryItem CreateTotalOfAdvertisements(IEnumerable<AdvertisementsByCategoryItem> advertisementsByCategory)
        {
            return new AdvertisementsByCategoryItem
            {
                Count = advertisementsByCategory.Sum(f => f.Count),
                Category = TextResources.tda_pantalla_search_all_classified_ads,
                IdCategory = string.Empty
            };
        }
    }
}
