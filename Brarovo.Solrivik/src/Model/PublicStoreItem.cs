using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A store of the public store finder as its card shows it.
    /// </summary>
    public class PublicStoreItem : ObservableObject
    {
        public PublicStoreItem(PublicStore store)
        {
            Chain = store.ChainName;
            ComercialCenter = store.ComercialCenter;
            Address = string.Join(", ", new[] { string.Join(" ", new[] { store.Adress, store.AddressNumber }.Where(s => !string.IsNullOrEmpty(s))), string.Join(" ", new[] { store.PostalCode, store.Town }.Where(s => !string.IsNullOrEmpty(s))) }.Where(s => !string.IsNullOrEmpty(s)));
            Region = string.Join(", ", new[] { store.Region, store.CountryName }.Where(s => !string.IsNullOrEmpty(s)));
            Phone = store.PhoneNumber;
            Location = store.StoreLocation;
        }

        public string Chain { get; }

        public string ComercialCenter { get; }

        public string Address { get; }

        public string Region { get; }

        public string Phone { get; }

        /// <summary>
        /// The store's position ("latitude,longitude") for the map.
        /// </summary>
        public string Location { get; }
    }

    /// <summary>
    /// The stores found so far and how many there are in all.
    /// </summary>
    public class PublicStorePageItem : ObservableObject
    {
        string totalStores;

        public ObservableCollection<PublicStoreItem> StoreList { get; } = new ObservableCollection<PublicStoreItem>();

        public string TotalStores
        {
            get => totalStores;
            set => SetProperty(ref totalStores, value);
        }
    }

    /// <summary>
    /// A chain of the store finder's picker (public.brandIds).
    /// </summary>
    public class PublicBrandItem
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
