/*
 * Wraps a service-layer Country as an ObservableObject, with every property set through
 * SetProperty; the constructor copies the country's values into these properties.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.WeShare.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Model
{
    public class CountryItem : ObservableObject
    {
        private string idCountry;
        public string IdCountry
        {
            get { return idCountry; }
            set { SetProperty(ref idCountry, value); }
        }

        /// <summary>
        /// Kept apart from IdCountry: this one comes from country.CountryID, while IdCountry comes
        /// from country.Id.
        /// </summary>
        private string countryID;
        public string CountryID
        {
            get { return countryID; }
            set { SetProperty(ref countryID, value); }
        }

        private string code;
        public string Code
        {
            get { return code; }
            set { SetProperty(ref code, value); }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }
		
		public CountryItem(Country country)
		{
            // A null country gives an item whose four properties all stay null, rather than an
            // exception.
            if (country == null)
                return;
            
            IdCountry = country.Id;
            CountryID = country.CountryID;
            Code = country.Code;
            Description = country.DescriptionTranslate;
		}
    }
}
