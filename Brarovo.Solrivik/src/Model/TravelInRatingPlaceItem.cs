/*
 * Turns a service rating into a bindable item holding the rating id, its value and a place item
 * built from the rating's content. Reload can be called again to refresh all three.
 */
namespace Brarovo.Solrivik.Model {
    using Brarovo.Solrivik.Comun.Model;
    using Brarovo.Solrivik.Service.Model;

    public class TravelInRatingPlaceItem: ObservableObject {
        private int _value;
        private TravelInPlaceItem travelInPlaceItem;

        public string IdRating { get; private set; }

        public int Value { get => _value;
            private set { SetProperty( ref _value, value ); }
        }

        public TravelInPlaceItem TravelInPlaceItem { get => travelInPlaceItem;
            private set {
                SetProperty( ref travelInPlaceItem, value );
            }
        }

        public TravelInRatingPlaceItem( TravelInRatingPlace rating) {
            Reload( rating );
        }

        public void Reload( TravelInRatingPlace rating ) {
            // A null rating leaves the current values untouched; coming from the constructor, they
            // stay at their defaults.
            if ( rating == null ) {
                return;
            }
            
            IdRating = rating.RatingId;
            Value = rating.Value;

            // A new place item is created on every reload, so listeners always receive a fresh
            // instance.
            TravelInPlaceItem = new TravelInPlaceItem( rating.TravelInPlaceContent );
        }
    }
}
