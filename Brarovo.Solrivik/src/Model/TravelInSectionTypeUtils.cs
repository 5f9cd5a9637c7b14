/*
 * Maps section id strings to section types by comparing them with the four section ids stored in
 * the TravelIn configuration dictionary.
 */
namespace Brarovo.Solrivik.Model {
    using System.Collections.Generic;
    using System.Linq;

    using Brarovo.Solrivik.Comun.Services;

    public static class TravelInSectionTypeUtils {

        public static TravelInSectionType GetTravelinSectionTypeFromId( string id ) {
            // Each check reads the configuration again. A missing key makes the dictionary indexer
            // throw KeyNotFoundException, and a non-string value makes the cast throw.
            if ( id == (string) ( (Dictionary<string, object>) ConfigurationFacade.Configuration.TravelIn ) [ "visitInSectionId" ] ) {
                return TravelInSectionType.VisitIn;
            }
            if ( id == ( string ) ( (Dictionary<string, object>) ConfigurationFacade.Configuration.TravelIn ) [ "feelInSectionId" ] ) {
                return TravelInSectionType.FeelIn;
            }
            if ( id == ( string ) ( (Dictionary<string, object>) ConfigurationFacade.Configuration.TravelIn ) [ "eatInSectionId" ] ) {
                return TravelInSectionType.EatIn;
            }
            // Checks run in the order visit, feel, eat, stay, so the first equal id decides. An id
            // matching none returns Unknown.
            return id == ( string ) ( (Dictionary<string, object>) ConfigurationFacade.Configuration.TravelIn ) [ "stayInSectionId" ]
                ? TravelInSectionType.StayIn
                : TravelInSectionType.Unknown;
        }

        public static TravelInSectionType GetTravelinSectionTypeFromIds( IEnumerable <string> ids ) {
            return ids == null
                ? TravelInSectionType.Unknown
                : ids.Select( GetTravelinSectionTypeFromId ).FirstOrDefault( t => t != default( TravelInSectionType ) );
        }
    }
}
