/*
 * Keeps up to three page items in fixed slots, one per section, and picks the slot by matching the
 * page's section type against entries 0, 1 and 2 of the section list passed to the constructor.
 * AddTravelInPlacePageItem fills or replaces slots. GetTravelInPlacePageItem finds the filled slot
 * whose place list contains a given place. Each slot setter goes through SetProperty, so bound
 * views are told when a slot changes.
 */
namespace Brarovo.Solrivik.Model {
    using System.Collections.Generic;

    using Brarovo.Solrivik.Comun.Model;

    public class TravelInPlacePagesItem: ObservableObject {
        private TravelInPlacePageItem firstTravelInPlacePageItem;
        private TravelInPlacePageItem secondTravelInPlacePageItem;
        private TravelInPlacePageItem thirdTravelInPlacePageItem;

        public TravelInPlacePageItem FirstTravelInPlacePageItem { get => firstTravelInPlacePageItem;
            private set { SetProperty( ref firstTravelInPlacePageItem, value ); }
        }

        public TravelInPlacePageItem SecondTravelInPlacePageItem { get => secondTravelInPlacePageItem;
            private set { SetProperty( ref secondTravelInPlacePageItem, value ); }
        }

        public TravelInPlacePageItem ThirdTravelInPlacePageItem { get => thirdTravelInPlacePageItem;
            private set { SetProperty( ref thirdTravelInPlacePageItem, value ); }
        }

        /// <summary>
        /// Stored by reference, not copied, and read again on every add. It needs at least three
        /// entries unless an earlier index matches, since indexing past its end throws.
        /// </summary>
        private readonly IList<TravelInSectionItem> travelInSectionItems;

        public TravelInPlacePagesItem( IList<TravelInSectionItem> travelInSectionItems ) {
            this.travelInSectionItems = travelInSectionItems;
        }

        /// <summary>
        /// Tests the indexes in order and the first match wins, so if two sections share a type
        /// only the earlier slot is used. A page whose type matches none of the three is silently
        /// dropped. Adding a second page of the same type replaces the first.
        /// </summary>
        public void AddTravelInPlacePageItem(TravelInPlacePageItem travelInPlacePageItem ) {
            if ( travelInPlacePageItem.TravelInSectionType == travelInSectionItems[0].TravelInSectionType ) {
                FirstTravelInPlacePageItem = travelInPlacePageItem;
            } else if ( travelInPlacePageItem.TravelInSectionType == travelInSectionItems[1].TravelInSectionType ) {
                SecondTravelInPlacePageItem = travelInPlacePageItem;
            } else if ( travelInPlacePageItem.TravelInSectionType == travelInSectionItems[2].TravelInSectionType ) {
                ThirdTravelInPlacePageItem = travelInPlacePageItem;
            }
        }

        /// <summary>
        /// Searches the slots first to third, skipping empty slots and slots with a null place
        /// list, and returns the first slot that contains the place. If none contains it, the
        /// result is null.
        /// </summary>
        public TravelInPlacePageItem GetTravelInPlacePageItem( TravelInPlaceItem travelInPlaceItem ) {
            if ( FirstTravelInPlacePageItem?.TravelInPlaceItems != null && FirstTravelInPlacePageItem.TravelInPlaceItems.Contains( travelInPlaceItem ) ) {
                return FirstTravelInPlacePageItem;
            }
            if ( SecondTravelInPlacePageItem?.TravelInPlaceItems != null && SecondTravelInPlacePageItem.TravelInPlaceItems.Contains( travelInPlaceItem ) ) {
                return SecondTravelInPlacePageItem;
            }
            return ThirdTravelInPlacePageItem?.TravelInPlaceItems != null && ThirdTravelInPlacePageItem.TravelInPlaceItems.Contains( travelInPlaceItem )
                ? ThirdTravelInPlacePageItem
                : null;
        }
    }
}
