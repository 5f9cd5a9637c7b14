/*
 * Shared base for the search filters. It holds the field's type, label, key and filterable flag,
 * its option list and the selected option, all with change notification. Subclasses decide how the
 * selection becomes UrlValue, which view edits it, and how Clean and SetInitialValue reset it.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Tablon.Service.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Model
{
    public abstract class FilterItemBase : ObservableObject, ICleanable
    {
        private string type;
        private string description;
        private string key;
        private bool isFilterable;
        private ObservableCollection<OptionItem> options;
        private OptionItem selectedOption;
        /// <summary>
        /// The string sent for this filter in a search; callers treat a null or empty value as the
        /// filter not being applied.
        /// </summary>
        public abstract string UrlValue { get; }

        public abstract View GetView();

        public abstract void Clean();

        public abstract void SetInitialValue(OptionItem initialValue);

        public string Type { get => type; set => SetProperty(ref type, value, nameof(Type)); }
        public string Description { get => description; set => SetProperty(ref description, value, nameof(Description)); }
        public string Key { get => key; set => SetProperty(ref key, value, nameof(Key)); }
        public bool IsFilterable { get => isFilterable; set => SetProperty(ref isFilterable, value, nameof(IsFilterable)); }
        public ObservableCollection<OptionItem> Options { get => options; set => SetProperty(ref options, value, nameof(Options)); }
        public OptionItem SelectedOption { get => selectedOption; set => SetProperty(ref selectedOption, value, nameof(SelectedOption)); }

        public FilterItemBase()
        {
        }

        /// <summary>
        /// Copies the field's metadata, so field must not be null. Options stays null when the
        /// field has none, which is why callers check Options before using it.
        /// </summary>
        protected FilterItemBase(Field field)
        {
            Type = field.Type;
            Description = field.Name.ToString();
            Key = field.Key;
            IsFilterable = field.IsFilterable;

            if (field.Options != null)
            {
                // Each option is wrapped in its own OptionItem with the option's key and localized
                // name.
                Options = new ObservableCollection<OptionItem>(field.Options.Select(o => new OptionItem(o)));
            }
        }

        /// <summary>
        /// Deep-copies the options so a cloned filter's option list is separate. SelectedOption
        /// is copied by the base Clone, so the clone's text can change without touching this one.
        /// </summary>
        public override ObservableObject Clone()
        {
            var item = (FilterItemBase)base.Clone();
            if (Options != null)
            {
                item.Options = new ObservableCollection<OptionItem>();
                foreach (var option in Options)
                {
                    item.Options.Add((OptionItem)option.Clone());
                }
            }
            return item;
        }
    }
}
