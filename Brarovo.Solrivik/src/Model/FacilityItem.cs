/*
 * Builds a bindable facility from either of two service shapes, each constructor feeding its own
 * loader. The Facility loader maps the nested contact and content lists into ContactInfoItem and
 * ContentItem objects. The FacilitySlr loader has no contact data, so ContactInfoList stays null.
 * It builds ContentList from two parallel lists, one of titles and one of rich texts. Setters pass
 * explicit property name constants to SetProperty. ClassTypeId is a plain auto-property and raises
 * no notification.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class FacilityItem : ObservableObject
    {
        #region Properties
        private int id;
        /// <summary>
        /// The <see cref="Id" /> property's name.
        /// </summary>
        public const string IdPropertyName = "Id";
        private string date;
        public const string DatePropertyName = "Date";

        private string title;
        public const string TitlePropertyName = "Title";

        private string subtitle;
        public const string SubtitlePropertyName = "Subtitle";

        private string introText;
        public const string IntroTextPropertyName = "IntroText";

        private string icon;
        public const string IconPropertyName = "Icon";

        private string extUrlMob;
        public const string ExtUrlMobPropertyName = "ExtUrlMob";

        private ObservableCollection<ContactInfoItem> contactInfoList;
        public const string ContactInfoListPropertyName = "ContactInfoList";

        private ObservableCollection<ContentItem> contentList;
        public const string ContentListPropertyName = "ContentList";

        /// <summary>
        /// A plain auto-property, unlike the others: assigning it raises no change notification.
        /// </summary>
        public long ClassTypeId { get; set; }

        public int Id
        {
            get => id;
            set => SetProperty(ref id, value, FacilityItem.IdPropertyName);
        }

        public string Date
        {
            get => date;
            set => SetProperty(ref date, value, DatePropertyName);
        }

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value, TitlePropertyName);
        }

        public string Subtitle
        {
            get => subtitle;
            set => SetProperty(ref subtitle, value, SubtitlePropertyName);
        }

        public string IntroText
        {
            get => introText;
            set => SetProperty(ref introText, value, IntroTextPropertyName);
        }

        public string Icon
        {
            get => icon;
            set => SetProperty(ref icon, value, IconPropertyName);
        }

        public string ExtUrlMob
        {
            get => extUrlMob;
            set => SetProperty(ref extUrlMob, value, ExtUrlMobPropertyName);
        }

        public ObservableCollection<ContactInfoItem> ContactInfoList
        {
            get => contactInfoList;
            set => SetProperty(ref contactInfoList, value, ContactInfoListPropertyName);
        }

        public ObservableCollection<ContentItem> ContentList
        {
            get => contentList;
            set => SetProperty(ref contentList, value, ContentListPropertyName);
        }
        #endregion

        #region constructors

        public FacilityItem(Facility facility)
        {
            this.LoadFacilityProperties(facility);
        }

        public FacilityItem(FacilitySlr facility)
        {
            this.LoadFacilityProperties(facility);
        }

        #endregion

        #region private methods
        /// <summary>
        /// A null facility leaves every property at its default, with both lists null rather than
        /// empty.
        /// </summary>
        private void LoadFacilityProperties(Facility facility)
        {
            if (facility != null)
            {
                this.Id = facility.Id;
                this.Title = facility.Title;
                this.Subtitle = facility.Subtitle;
                this.IntroText = facility.IntroText;
                this.Date = facility.Date;
                // The icon path is turned into a URI through RouterUtils rather than copied as is.
                this.Icon = RouterUtils.GetUriFromPath(facility.Icon);
                this.ExtUrlMob = facility.ExtUrlMob;
                
                // Listas 
                this.ContactInfoList = new ObservableCollection<ContactInfoItem>();
                if (facility.ContactInfoList != null)
                {
                    foreach (ContactInfo contactInfo in facility.ContactInfoList)
                    {
                        this.ContactInfoList.Add(new ContactInfoItem(contactInfo));
                    }
                }
                this.ContentList = new ObservableCollection<ContentItem>();
                if (facility.ContentList != null)
                {
                    foreach (Content content in facility.ContentList)
                    {
                        this.ContentList.Add(new ContentItem(content));
                    }
                }

                this.ClassTypeId = facility.ClassTypeId;
            }
        }

        /// <summary>
        /// Same field copy as the Facility overload. ContactInfoList is never assigned here and
        /// stays null.
        /// </summary>
        private void LoadFacilityProperties(FacilitySlr facility)
        {
            if (facility != null)
            {
                this.Id = facility.Id;
                this.Title = facility.Title;
                this.Subtitle = facility.Subtitle;
                this.IntroText = facility.IntroText;
                this.Date = facility.Date;
                this.Icon = RouterUtils.GetUriFromPath(facility.Icon);
                this.ExtUrlMob = facility.ExtUrlMob;

                // Listas 

                this.ContentList = new ObservableCollection<ContentItem>();
                // If both parallel lists are null, ContentList stays empty but not null.
                if (facility.ContentList_TitleRev1 != null || facility.ContentList_RichText != null)
                {
                    int contentCount = 0;
                    if (facility.ContentList_TitleRev1 != null) {
                        contentCount = facility.ContentList_TitleRev1.Count;
                    }
                    // The item count is the longer of the two lists. For example, 3 titles and 2
                    // rich texts give 3 items.
                    if (facility.ContentList_RichText?.Count > contentCount)
                    {
                        // Reached only when the rich-text count exceeds the current count, which a
                        // null list cannot do, so the cast always has a value.
                        contentCount = (int)facility.ContentList_RichText?.Count;
                    }
                    for (int i = 0; i < contentCount; i++)
                    {
                        Content content = new Content();
                        // Missing or null entries become empty strings. In the 3-and-2 example,
                        // the third item gets RichText "".
                        content.TitleRev1 = facility.ContentList_TitleRev1?.ElementAtOrDefault(i) ?? "";
                        content.RichText = facility.ContentList_RichText?.ElementAtOrDefault(i) ?? "";
                        this.ContentList.Add(new ContentItem(content));

                    }
                }
                this.ClassTypeId = facility.ClassTypeId;
            }
        }

        #endregion
    }
}
