/*
 * A pair of key and display text used as a filter option, with equality based on both values.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Tablon.Service.Model;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class OptionItem : ObservableObject
    {
        private string key;
        private string valu;

        /// <summary>
        /// Both placeholders are built anew on every access, so no one instance is shared or
        /// changed, and callers must compare them with Equals rather than by reference.
        /// </summary>
        public static OptionItem OptionItemEmpty => new OptionItem(string.Empty, string.Empty);

        public static OptionItem OptionItemSelect => new OptionItem(string.Empty, TextResources.tda_generic_select_an_option);

        public string Key
        {
            get => key; set => SetProperty(ref key, value, nameof(Key));
        }
        public string Value { get => valu; set => SetProperty(ref valu, value, nameof(Value)); }

        public OptionItem()
        {
        }

        public OptionItem(Option option)
        {
            if (option == null)
            {
                return;
            }
            Key = option.Key;
            Value = option.Name.ToString();
        }

        public OptionItem(string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Equal when both Key and Value match, so a freshly built OptionItemSelect equals the one
        /// inserted into an option list.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is OptionItem item))
            {
                return false;
            }

            return Value.Equals(item.valu) && Key.Equals(item.key);
        }

        /// <summary>
        /// XOR of the two hashes gives equal items equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode() ^ Key.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
