/*
 * Wraps a service ContactInfo in a bindable item whose setters notify through
 * ObservableObject.SetProperty. The constructor copies the data once and never refreshes it. The
 * icon path becomes a URI through RouterUtils. Each phone goes into a new observable collection
 * after "&nbsp;" entities in its Other text become spaces. The first phone is selected as
 * PhoneInfo.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class ContactInfoItem : ObservableObject
    {

        #region propiedades
        private string descInfo;

        private string iconInfo;

        private string nameInfo;

        private ObservableCollection<PhoneInfo> phonesInfo;
        private PhoneInfo phoneInfo;

        public string DescInfo
        {
            get => descInfo;
            set => SetProperty(ref descInfo, value);
        }

        public string IconInfo
        {
            get => iconInfo;
            set => SetProperty(ref iconInfo, value);
        }

        public string NameInfo
        {
            get => nameInfo;
            set => SetProperty(ref nameInfo, value);
        }

        public ObservableCollection<PhoneInfo> PhonesInfo
        {
            get => phonesInfo;
            set => SetProperty(ref phonesInfo, value);
        }

        public PhoneInfo PhoneInfo
        {
            get => phoneInfo;
            set => SetProperty(ref phoneInfo, value);
        }
        #endregion

        #region constructors 
        public ContactInfoItem(ContactInfo contactInfo)
        {
            this.LoadContactInfoItemProperties(contactInfo);
        }
        #endregion

        #region private methods 
        private void LoadContactInfoItemProperties(ContactInfo contactInfo)
        {
            // A null ContactInfo leaves every property null, PhonesInfo included, so bindings must
            // cope with a missing list.
            if (contactInfo != null)
            {
                // Propiedades básicas
                this.IconInfo = RouterUtils.GetUriFromPath(contactInfo.IconInfo);
                this.NameInfo = contactInfo.NameInfo;
                this.DescInfo = contactInfo.DescInfo;

                // Propiedades de listas
                this.PhonesInfo = new ObservableCollection<PhoneInfo>();

                if (contactInfo.PhonesInfo != null)
                {
                    // The phones are added as the same objects, not copies, so the "&nbsp;"
                    // replacement also changes the Other text held by the source ContactInfo.
                    foreach (PhoneInfo phone in contactInfo.PhonesInfo)
                    {
                        // A null phone entry skips the replacement but is still added, so
                        // PhonesInfo can hold null entries.
                        if (!string.IsNullOrEmpty(phone?.Other))
                        {
                            phone.Other = phone.Other.Replace("&nbsp;", " ");
                        }
                        this.PhonesInfo.Add(phone);
                    }
                }

                // Stays null when the source had no phones or a null list.
                this.PhoneInfo = PhonesInfo.FirstOrDefault();
            }
}
        #endregion


    }
}
