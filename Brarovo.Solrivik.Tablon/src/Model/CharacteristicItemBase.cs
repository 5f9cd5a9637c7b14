/*
 * Base for the characteristics shown in an advertisement's details. It copies the field's type,
 * key, names and raw data from a Characteristic and asks the advertisement service for the field's
 * image URL, and subclasses such as the check and combo items then rewrite Data as display text.
 * Each setter raises change notification under the matching PropertyName constant.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Model
{
    public abstract class CharacteristicItemBase : ObservableObject
    {
        /// <summary>
        /// Resolved in the field initializer, which runs before the constructor body, so it is
        /// ready when the constructor builds Image.
        /// </summary>
        private readonly IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private string type;
        public const string TypePropertyName = "Type";
        private string image;
        public const string ImagePropertyName = "Image";
        private string name;
        public const string NamePropertyName = "Name";
        private string text;
        public const string TextPropertyName = "Text";
        private string key;
        public const string KeyPropertyName = "Key";
        private string data;
        public const string DataPropertyName = "Data";

        public string Type
        {
            get => type;
            set
            {
                SetProperty(ref type, value, TypePropertyName);
            }
        }

        public string Image
        {
            get => image;
            set
            {
                SetProperty(ref image, value, ImagePropertyName);
            }
        }

        public string Name
        {
            get => name;
            set
            {
                SetProperty(ref name , value, NamePropertyName);
            }
        }

        public string Text
        {
            get => text;
            set
            {
                SetProperty(ref text , value, TextPropertyName);
            }
        }

        public string Key
        {
            get => key;
            set
            {
                SetProperty(ref key , value, KeyPropertyName);
            }
        }

        public string Data
        {
            get => data;
            set
            {
                SetProperty(ref data , value, DataPropertyName);
            }
        }

        protected CharacteristicItemBase(Characteristic characteristic,
                                         string categoryId)
        {
            // Nothing is filled unless both a characteristic and a non-empty category id are
            // given; otherwise every property stays null.
            if (characteristic != null && !string.IsNullOrEmpty(categoryId))
            {
                Type = characteristic.Field.Type;
                Image = advertisementService.GetFieldImageURL(categoryId, characteristic.Field.Image);
                // Name takes the localized text through ToString, while Text keeps the name's
                // DefaultText.
                Name = characteristic.Field.Name.ToString();
                Key = characteristic.Field.Key;
                Data = characteristic.Data;
                Text = characteristic.Field.Name.DefaultText;
            }
        }
    }
}
