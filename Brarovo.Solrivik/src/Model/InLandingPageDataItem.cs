/*
 * Builds a bindable landing page from service data. Each pill record becomes a LandingItem created
 * with a null second argument, and the landing data is wrapped in an InLandingDataItem. A null
 * page leaves both properties null.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Model
{
    public class InLandingPageDataItem : ObservableObject
    {
        public IList<LandingItem> Pills
        {
            get => pills;
            set => SetProperty(ref pills, value);
        }
        private IList<LandingItem> pills;

        public InLandingDataItem LandingData
        {
            get => landingData;
            set => SetProperty(ref landingData, value);
        }
        private InLandingDataItem landingData;

        public InLandingPageDataItem(InLandingPageData pageData)
        {
            if (pageData == null) return;

            // Pills is created even when the page has no pills, so callers get an empty list
            // rather than null whenever page data was given.
            Pills = new List<LandingItem>();
            if (pageData.Pills.IsNotNullOrEmpty())
            {
                foreach (Landing pillData in pageData.Pills)
                {
                    Pills.Add(new LandingItem(pillData, null));
                }
            }

            LandingData = new InLandingDataItem(pageData.LandingData);
        }
    }
}
