/*
 * Describes one section as a category item. It works out the section type from the category id,
 * then chooses that section's list icon plus a normal and a highlighted map marker name.
 */
namespace Brarovo.Solrivik.Model {
    using Brarovo.Solrivik.Service.Model.ContentGraphQL;

    public class TravelInSectionItem : CategoryItem {
        private TravelInSectionType travelInSectionType;
        private bool isSelected;

        public TravelInSectionType TravelInSectionType { get => travelInSectionType;
            set { SetProperty( ref travelInSectionType, value ); }
        }

        public bool IsSelected { get => isSelected;
            set { SetProperty( ref isSelected, value ); }
        }

        public string Image { get; }

        public string MapImage { get; }

        public string MapHighlightImage { get; }

        /// <summary>
        /// Even for a null category, the base constructor still runs. Only the lookups below are
        /// skipped, which leaves the type at its default value and all three image names null.
        /// </summary>
        public TravelInSectionItem( Category category ) : base( category, true ) {
            if ( category == null ) {
                return;
            }

            // The images are chosen only once, here. Setting TravelInSectionType later through the
            // public setter does not update them.
            TravelInSectionType = TravelInSectionTypeUtils.GetTravelinSectionTypeFromId( category.CategoryId );

            // Any type not listed, including Unknown, matches no case and leaves all three image
            // names null. Only the list image carries a file extension.
            switch ( TravelInSectionType ) {
                case TravelInSectionType.EatIn:
                    Image = "ic_eat_in.png";
                    MapImage = "ic_location_eat_in";
                    MapHighlightImage = "ic_location_eat_in_selected";
                    break;

                case TravelInSectionType.VisitIn:
                    Image = "ic_visit_in.png";
                    MapImage = "ic_location_visit_in";
                    MapHighlightImage = "ic_location_visit_in_selected";
                    break;

                case TravelInSectionType.FeelIn:
                    Image = "ic_feel_in.png";
                    MapImage = "ic_location_feel_in";
                    MapHighlightImage = "ic_location_feel_in_selected";
                    break;

                case TravelInSectionType.StayIn:
                    Image = "ic_stay_in.png";
                    MapImage = "ic_location_stay_in";
                    MapHighlightImage = "ic_location_stay_in_selected";
                    break;

            }
        }
    }
}
