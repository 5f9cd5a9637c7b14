/*
 * Remembers which city ids the current user has opened, using a list stored under a per-user
 * preference key. Both public methods call the loader first, which reads the preference only while
 * the cached list is null.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Services
{
    public class TravelInCityService : ITravelInCityService
    {
        /// <summary>
        /// Null until the first load, then the in-memory copy that every check and addition uses.
        /// </summary>
        private List<string> openedCitiesIds;

        public bool CityHasBeenOpened(string cityId)
        {
            LoadOpenedCitiesIds();
            return openedCitiesIds.Contains(cityId);
        }

        public void SetCityAsOpened(string cityId)
        {
            LoadOpenedCitiesIds();
            // An id already present is ignored, so the preference is written only when a new id is
            // added.
            if (!openedCitiesIds.Contains(cityId))
            {
                openedCitiesIds.Add(cityId);
                var user = PreferencesServiceFacade.FromUser(CredentialsService.Username);
                PreferencesServiceFacade.SetKey(user, PreferencesKeys.TRAVELIN_CITIES_OPENED, (object)openedCitiesIds);
            }
        }

        void LoadOpenedCitiesIds()
        {
            if (openedCitiesIds == null)
            {
                var user = PreferencesServiceFacade.FromUser(CredentialsService.Username);
                // A missing key yields an empty list.
                openedCitiesIds = PreferencesServiceFacade.GetKey<List<string>>(user, PreferencesKeys.TRAVELIN_CITIES_OPENED) ?? new List<string>();
            }
        }
    }
}
