/*
 * A bindable title and description pair for a customer experience section. Both values are
 * assigned through the setters, so change notification runs from construction.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class SACustomerExperienceSectionItem : ObservableObject
    {
        private string title;
        private string description;

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public SACustomerExperienceSectionItem(string title, string description)
        {
            Title = title;
            Description = description;
        }
    }
}
