/*
 * Holds one content tag for binding: its id, its name, and how many observations and ideas carry
 * it.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// Bindable view of one content tag. The counts are kept as text, as the service sends them.
    /// </summary>
    public class TagItem : ObservableObject
    {
        private string tagId;
        private string name;
        private string observationsCount;
        private string ideasCount;

        public string TagId
        {
            get { return tagId; }
            set { SetProperty(ref tagId, value); }
        }

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        public string ObservationsCount
        {
            get { return observationsCount; }
            set { SetProperty(ref observationsCount, value); }
        }

        public string IdeasCount
        {
            get { return ideasCount; }
            set { SetProperty(ref ideasCount, value); }
        }

        /// <summary>
        /// For a tag filled in property by property.
        /// </summary>
        public TagItem()
        {
        }

        /// <summary>
        /// A null tag leaves all four properties null. The counts are copied as strings with no
        /// parsing, so a missing or non-numeric count is never converted or checked here.
        /// </summary>
        public TagItem(Tag tag)
        {
            TagId = tag?.Id;
            Name = tag?.Name;
            ObservationsCount = tag?.ObservationsCount;
            IdeasCount = tag?.IdeasCount;
        }
    }
}
