/*
 * Holds one country's name, ISO code and number of appearances, copied from a BCCountry.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// A country where observations of a group were made; CodeISO marks it on the map.
    /// </summary>
    public class CountryItem : ObservableObject
    {
        private string name;
        private string codeISO;
        private int appearances;

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        public string CodeISO
        {
            get { return codeISO; }
            set { SetProperty(ref codeISO, value); }
        }

        public int Appearances
        {
            get { return appearances; }
            set { SetProperty(ref appearances, value); }
        }

        public CountryItem(BCCountry country)
        {
            // A null country leaves Name and CodeISO null.
            Name = country?.CountryName;
            CodeISO = country?.CountryISO;
            // A null country or a missing count gives 0, so Appearances is always a number.
            Appearances = country?.Appearances ?? 0;
        }
    }
}
