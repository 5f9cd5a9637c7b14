/*
 * Keeps an ordered list of ad entries for a carousel and collects their fully loaded versions for
 * display. Each entry pairs a lightly loaded ad with its full version once that version is known.
 * The constructor numbers the entries from 0 and gives the given fully loaded ad to the entry with
 * the same Id. AddAdvertisementItemsBasicLoad continues that numbering. FullLoadAsync finds the
 * entry a set number of positions away from a known ad, fetches that entry through the
 * advertisement service if it has no full version yet, and appends or prepends it to
 * AdvertisementItems. Entries are looked up by basic-load Id or by position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Service;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class AdvertisementItemsAccumulatedCarousel : Comun.Model.ObservableObject
    {
        #region Constantes.

        #region Properties

        public const string AdvertisementItemsPropertyName = "AdvertisementItems";

        #endregion

        #endregion
        #region Enumerados.

        /// <summary>
        /// Result of FullLoadAsync: Undefined when no entry exists at the target position, Loaded
        /// when this call fetched the entry, NoLoaded when the entry was already loaded.
        /// </summary>
        public enum LoadStatus
        {
            Undefined,
            Loaded,
            NoLoaded,
        }

        #endregion
        #region Public fields.

        #endregion
        #region Public properties.

        /// <summary>
        /// Holds one entry per basic-load ad, in the order added; Position values run consecutively
        /// from 0, which the lookup by position relies on.
        /// </summary>
        public ObservableCollection<AdvertisementItemContent> AdvertisementItemsContent { get; private set; }

        private ObservableCollection<AdvertisementItem> advertisementItems;
        public ObservableCollection<AdvertisementItem> AdvertisementItems
        {
            // Created on first read, so the constructor and FullLoadAsync can add to it without
            // checking for null.
            get 
            {
                if (this.advertisementItems == null)
                {
                    this.advertisementItems = new ObservableCollection<AdvertisementItem>();
                }
                return advertisementItems; 
            }
            private set { SetProperty(ref this.advertisementItems, value, AdvertisementItemsPropertyName); }
        }

        #endregion
        #region Constructor and destructor.

        public AdvertisementItemsAccumulatedCarousel(IList<AdvertisementItem> advertisementItemsBasicLoad, AdvertisementItem advertisementItemFullLoad)
        {
            this.AdvertisementItemsContent = new ObservableCollection<AdvertisementItemContent>();

            // Positions follow the input order: three basic ads get 0, 1 and 2.
            int divPosition = 0;

            // A null list leaves both collections empty.
            if (advertisementItemsBasicLoad != null)
            {
                foreach(AdvertisementItem advertisementItemBasicLoad in advertisementItemsBasicLoad)
                {
                    AdvertisementItemContent advertisementItemContent = new AdvertisementItemContent(advertisementItemBasicLoad, advertisementItemFullLoad, divPosition);
                    this.AdvertisementItemsContent.Add(advertisementItemContent);
                    // Only an entry whose Id matched advertisementItemFullLoad has a full version
                    // here. AdvertisementItems therefore starts with that ad, or stays empty if
                    // the ad was null or matched nothing.
                    if (advertisementItemContent.AdvertisementItemFullLoad != null)
                    {
                        this.AdvertisementItems.Add(advertisementItemContent.AdvertisementItemFullLoad);
                    }
                    divPosition = divPosition + 1;
                }
            }
        }

        #endregion
        #region Public methods.

        /// <summary>
        /// Needs at least one existing entry, because Enumerable.Max throws on an empty sequence.
        /// With entries at 0 to 4, new ones get 5, 6 and so on; they carry no full version, and
        /// nothing is added to AdvertisementItems.
        /// </summary>
        public void AddAdvertisementItemsBasicLoad(IList<AdvertisementItem> advertisementItemsBasicLoad)
        {
            int divPosition = this.AdvertisementItemsContent.Max(a => a.Position) + 1;

            if (advertisementItemsBasicLoad != null)
            {
                foreach (AdvertisementItem advertisementItemBasicLoad in advertisementItemsBasicLoad)
                {
                    AdvertisementItemContent advertisementItemContent = new AdvertisementItemContent(advertisementItemBasicLoad, divPosition);
                    this.AdvertisementItemsContent.Add(advertisementItemContent);
                    divPosition = divPosition + 1;
                }
            }
        }

        /// <summary>
        /// The ad must have an entry whose basic-load Id matches its Id.
        /// </summary>
        public bool IsFullLoad(AdvertisementItem advertisementItem)
        {
            AdvertisementItemContent advertisementItemContent = this.GetAdvertisementItemContent(advertisementItem);
            return advertisementItemContent.IsFullLoad();
        }

        /// <summary>
        /// positions is an offset from the entry of advertisementItem: 1 means the next entry and
        /// -1 the previous one. For an ad at position 3 with -1, entry 2 is fetched and, if its Id
        /// is not yet in AdvertisementItems, inserted at the front so the list keeps carousel
        /// order.
        /// </summary>
        public async Task<LoadStatus> FullLoadAsync(AdvertisementItem advertisementItem, int positions = 1)
        {
            AdvertisementItemContent advertisementItemContent = this.GetAdvertisementItemContent(advertisementItem);

            AdvertisementItemContent nextAdvertisementItemContent = this.GetAdvertisementItemContent(advertisementItemContent.Position + positions);
            if (nextAdvertisementItemContent == null)
            {
                return LoadStatus.Undefined;
            }

            // True only when this call fetched the ad; an entry that was already loaded gives
            // false, leaves AdvertisementItems untouched and ends as NoLoaded.
            bool isFullLoaded = await this.FullLoadAsync(nextAdvertisementItemContent);

            if (isFullLoaded && !this.AdvertisementItems.Any(a => a != null && a.Id.Equals(nextAdvertisementItemContent.AdvertisementItemFullLoad.Id)))
            {
                // Evitamos que se repitan.
                if (positions > 0)
                {
                    this.AdvertisementItems.Add(nextAdvertisementItemContent.AdvertisementItemFullLoad);
                }
                else
                {
                    // A zero or negative offset lands here, putting the entry ahead of the ads
                    // already shown.
                    this.AdvertisementItems.Insert(0, nextAdvertisementItemContent.AdvertisementItemFullLoad);
                }
            }

            return (isFullLoaded ? LoadStatus.Loaded : LoadStatus.NoLoaded);
        }

        #endregion
        #region Private methods.

        /// <summary>
        /// Fetches only when the entry has no full version yet, so the result tells the caller
        /// whether a new ad became available.
        /// </summary>
        private async Task<bool> FullLoadAsync(AdvertisementItemContent advertisementItemContent)
        {
            if (!advertisementItemContent.IsFullLoad())
            {
                await advertisementItemContent.FullLoadAsync();
                return true;
            }
            else
            {
                return false;
            }
        }

        private AdvertisementItemContent GetAdvertisementItemContent(AdvertisementItem advertisementItem)
        {
            // Matches on the basic-load Id; if Ids repeat the first entry wins, and null comes
            // back when none match.
            return this.AdvertisementItemsContent.FirstOrDefault(a => a.AdvertisementItemBasicLoad.Id.Equals(advertisementItem.Id));
        }

        private AdvertisementItemContent GetAdvertisementItemContent(int position)
        {
            // Null when no entry has that position, for example past either end of the list.
            return this.AdvertisementItemsContent.FirstOrDefault(a => a.Position.Equals(position));
        }

        #endregion
    }

    /// <summary>
    /// Holds one ad in two forms: the basic load given at construction and the full version, set
    /// either by SetFullLoad or by FullLoadAsync.
    /// </summary>
    public class AdvertisementItemContent
    {
        /// <summary>
        /// Resolved for each instance when the entry is created.
        /// </summary>
        IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();

        public AdvertisementItemContent(AdvertisementItem advertisementItemBasicLoad, int position)
        {
            this.AdvertisementItemBasicLoad = advertisementItemBasicLoad;
            this.Position = position;
        }

        public AdvertisementItemContent(AdvertisementItem advertisementItemBasicLoad, AdvertisementItem advertisementItemFullLoad, int position)
        {
            this.AdvertisementItemBasicLoad = advertisementItemBasicLoad;
            this.SetFullLoad(advertisementItemFullLoad);
            this.Position = position;
        }

        public AdvertisementItem AdvertisementItemBasicLoad { get; private set; }

        public AdvertisementItem AdvertisementItemFullLoad { get; private set; }

        public int Position { get; private set; }

        public bool IsFullLoad()
        {
            return (this.AdvertisementItemFullLoad != null);
        }

        public async Task FullLoadAsync()
        {
            // Always fetches by the basic-load Id and replaces any full version already held; the
            // second argument is passed as null.
            Service.Model.Advertisement advertisementModel = await this.advertisementService.GetAdvertisementAsync(this.AdvertisementItemBasicLoad.Id, null);
            this.AdvertisementItemFullLoad = new AdvertisementItem(advertisementModel);
        }

        public void SetFullLoad(AdvertisementItem materializado)
        {
            // A null ad, or one with a different Id, is ignored and leaves the full version as it
            // was.
            if (materializado != null && this.AdvertisementItemBasicLoad.Id.Equals(materializado.Id))
            {
                this.AdvertisementItemFullLoad = materializado;
            }
        }
    }
}
