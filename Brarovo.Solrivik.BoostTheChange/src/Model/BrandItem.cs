/*
 * Holds a brand's name and its number of appearances, copied from a BCBrand.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// A brand (business unit) the observations of a group were made in.
    /// </summary>
    public class BrandItem : ObservableObject
    {
        private string name;
        private int appearances;

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        public int Appearances
        {
            get { return appearances; }
            set { SetProperty(ref appearances, value); }
        }

        public BrandItem(BCBrand brand)
        {
            Name = brand?.BusinessUnitName;
            // A null brand or a missing count gives 0 rather than null, so bindings always get a
            // number.
            Appearances = brand?.Appearances ?? 0;
        }
    }
}
