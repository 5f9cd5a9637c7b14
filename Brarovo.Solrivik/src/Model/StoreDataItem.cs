/*
 * Flattens a store search result into display strings for its card. Related parts are joined with
 * separators and blank parts are dropped, so no stray commas or dashes appear. The constructor
 * fills every property at once, and each property raises change notification through SetProperty.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A store of the search results as its card shows it: chain icon, store code and chain, mall,
    /// address lines and phone.
    /// </summary>
    public class StoreDataItem : ObservableObject
    {
        private string iconUrl;
        private string codStorePlusChain;
        private string mall;
        private string streetAndStreetNumber;
        private string postalCodeAndCity;
        private string regionAndCountry;
        private string phone;

        public string IconUrl
        {
            get => iconUrl;
            set => SetProperty(ref iconUrl, value);
        }

        public string CodStorePlusChain
        {
            get => codStorePlusChain;
            set => SetProperty(ref codStorePlusChain, value);
        }

        public string Mall
        {
            get => mall;
            set => SetProperty(ref mall, value);
        }

        public string StreetAndStreetNumber
        {
            get => streetAndStreetNumber;
            set => SetProperty(ref streetAndStreetNumber, value);
        }

        public string PostalCodeAndCity
        {
            get => postalCodeAndCity;
            set => SetProperty(ref postalCodeAndCity, value);
        }

        public string RegionAndCountry
        {
            get => regionAndCountry;
            set => SetProperty(ref regionAndCountry, value);
        }

        public string Phone
        {
            get => phone;
            set => SetProperty(ref phone, value);
        }

        public StoreDataItem(StoreData storeData)
        {
            // A null store leaves every property null.
            if (storeData == null)
                return;

            // The chain icon is passed through RouterUtils.GetUriFromPath rather than stored as
            // the raw path.
            IconUrl = RouterUtils.GetUriFromPath(storeData.IconoCadena);
            // For example, code "123" with chain "X" gives "123 - X"; with a blank code the result
            // is just "X", with no separator.
            CodStorePlusChain = Join(" - ", storeData.CodigoTienda, storeData.Cadena);
            Mall = storeData.CentroComercial;
            StreetAndStreetNumber = Join(" ", storeData.Calle, storeData.NumeroCalle);
            PostalCodeAndCity = Join(" ", storeData.CodigoPostal, storeData.Poblacion);
            RegionAndCountry = Join(", ", storeData.Region, storeData.Pais);
            Phone = storeData.Telefono;
        }

        /// <summary>
        /// The non-empty parts joined by the separator.
        /// </summary>
        private static string Join(string separator, params string[] parts)
        {
            // Blank means null, empty or whitespace only, and kept parts are not trimmed. If every
            // part is blank, the result is an empty string, not null.
            return string.Join(separator, System.Array.FindAll(parts, p => !string.IsNullOrWhiteSpace(p)));
        }
    }
}
