using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model.Observation
{
    /// <summary>
    /// A subcategory the user suggests, and the name of the category it would go under.
    /// </summary>
    public class ObservationSuggestionItem : ObservableObject
    {
        private string suggestion;
        private string parentName;

        public string Suggestion
        {
            get { return suggestion; }
            set { SetProperty(ref suggestion, value); }
        }

        public string ParentName
        {
            get { return parentName; }
            set { SetProperty(ref parentName, value); }
        }
    }
}
