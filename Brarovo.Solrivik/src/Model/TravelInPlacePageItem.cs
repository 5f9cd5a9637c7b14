/*
 * Collects pages of place records into one observable list of TravelInPlaceItem for paging. Each
 * call to Add records whether the page came back full, which signals that another page may exist.
 * It then appends every record that has content, creating the collection on first use. The section
 * type is fixed at construction from the first item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class TravelInPlacePageItem : ObservableObject
    {
        private ObservableCollection<TravelInPlaceItem> travelInPlaceItem;
        /// <summary>
        /// Set only by the constructor that takes a request; it stays null when the item is built
        /// with a plain page size.
        /// </summary>
        public TravelInPlacesRequest TravelInPlacesRequest { get; }

        public bool HasMoreItems { get; private set; }

        public ObservableCollection<TravelInPlaceItem> TravelInPlaceItems
        {
            get
            {
                return travelInPlaceItem;
            }

            set
            {
                SetProperty(ref travelInPlaceItem, value);
            }
        }

        public TravelInSectionType TravelInSectionType { get; }

        public TravelInPlacePageItem(TravelInPlacePage travelInPlacePage, int pageSize)
        {
            Add(travelInPlacePage, pageSize);
            // Read after the first Add, so an empty or null first page gives the enum default, and
            // later pages never change it.
            TravelInSectionType = TravelInPlaceItems?.FirstOrDefault()?.TravelInSectionType ?? default(TravelInSectionType);
        }

        /// <summary>
        /// The chained constructor runs first, using the request's Count as the page size, and only
        /// then stores the request; the request must be non-null.
        /// </summary>
        public TravelInPlacePageItem(TravelInPlacePage travelInPlacePage, TravelInPlacesRequest travelInPlacesRequest) : this(travelInPlacePage, travelInPlacesRequest.Count)
        {
            TravelInPlacesRequest = travelInPlacesRequest;
        }

        public IEnumerable<TravelInPlaceItem> Add(TravelInPlacePage travelInPlacePage, int pageSize)
        {
            // True only when the page holds exactly pageSize places. With pageSize 20, 20 places
            // gives true and 13 gives false. A null page or null list compares null with an int
            // and gives false.
            HasMoreItems = travelInPlacePage?.TravelInPlaces?.Count() == pageSize;
            if (travelInPlacePage == null)
            {
                return Enumerable.Empty<TravelInPlaceItem>();
            }

            return FillPlaces(travelInPlacePage.TravelInPlaces);
        }

        private IEnumerable<TravelInPlaceItem> FillPlaces(IEnumerable<TravelInPlaceContent> travelInPlaceContents)
        {
            if (travelInPlaceContents == null)
            {
                return Enumerable.Empty<TravelInPlaceItem>();
            }

            if (TravelInPlaceItems == null)
            {
                TravelInPlaceItems = new ObservableCollection<TravelInPlaceItem>();
            }

            // Skips null records and records without Content, then appends each new item to the
            // shared collection.
            IEnumerable<TravelInPlaceItem> places = travelInPlaceContents.Where(f => f?.Content != null).Select(p => new TravelInPlaceItem(p));
            foreach (TravelInPlaceItem place in places)
            {
                TravelInPlaceItems.Add(place);
            }

            return places;
        }
    }
}
