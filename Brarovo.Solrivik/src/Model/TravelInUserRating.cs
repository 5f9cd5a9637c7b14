/*
 * Holds a user's rating as a value plus a flag saying whether any rating exists. Both can be
 * changed through UpdateRating.
 */
namespace Brarovo.Solrivik.Model {
    using Brarovo.Solrivik.Comun.Model;

    public class TravelInUserRating: ObservableObject {
        private int _value;
        private bool hasRated;

        public int Value {
            get => _value;
            private set { SetProperty( ref _value, value ); }
        }

        public bool HasRated {
            get => hasRated;
            private set { SetProperty( ref hasRated, value ); }
        }

        public TravelInUserRating( int? ratingValue ) {
            UpdateRating( ratingValue );
        }

        /// <summary>
        /// For example, 4 gives HasRated true and Value 4, while null gives false and 0. The flag
        /// is set first, so its change notification fires before the value's.
        /// </summary>
        public void UpdateRating( int? ratingValue ) {
            HasRated = ratingValue.HasValue;
            Value = ratingValue ?? 0;
        }
    }
}
