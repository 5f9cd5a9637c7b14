/*
 * Holds one bindable channel or category entry and can build it three ways: from a user profile,
 * from an explicit id, name and image, or from content fields whose Path picks the property each
 * one fills. Reload walks those fields and sets the name, order, icon media and channel id list,
 * and GetQuery then joins the ids into an authorId filter string. Property setters notify through
 * SetProperty, but the constructors and Reload write urlImage, imageMediaItem and channels_Id
 * straight to the fields, so those assignments raise no change notification. GetQuery needs
 * Channels_Id to be set first.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

#endregion

namespace Brarovo.Solrivik.Model
{
    public class ZDTChannelItem : ObservableObject
    {
        #region Read Only Properties

        private const string TITLE__GROUP_PATH = "title_group";
        private const string CHANNELS_PATH = "channels";
        private const string CHANNELS_ID_PATH = "channel_id";
        private const string ICON_GROUP_PATH = "icon_group";
        private const string ORDER_GROUP_PATH = "order_group";
        private const string CHANNELS_ID_GROUP_PATH = "channel_id_group";
        private const string AUTHOR_ID = "authorId";

        #endregion Read Only Properties


        #region Properties

        private bool isFirstItem;
        public bool IsFirstItem
        {
            get => isFirstItem;
            set => SetProperty(ref isFirstItem, value);
        }

        private string categoryId;
        public string CategoryId
        {
            get => categoryId;
            set => SetProperty(ref categoryId, value);
        }

        private string name;
        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        private string nameDefault;
        public string NameDefault
        {
            get => nameDefault;
            set => SetProperty(ref nameDefault, value);
        }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        private string urlImage;
        public string UrlImage
        {
            get => urlImage;
            set => SetProperty(ref urlImage, value);
        }

        private List<string> channels_Id;
        public List<string> Channels_Id
        {
            get => channels_Id;
            set => SetProperty(ref channels_Id, value);
        }

        private ZDTMediaItem imageMediaItem;
        public ZDTMediaItem ImageMediaItem
        {
            get => imageMediaItem;
            set => SetProperty(ref imageMediaItem, value);
        }

        private int order;
        public int Order
        {
            get => order;
            set => SetProperty(ref order, value);
        }

        #endregion

        #region Constructor
        public ZDTChannelItem()
        {

        }

        /// <summary>
        /// The user id becomes CategoryId, and the first name fills both Name and NameDefault. A
        /// user with no photo URL gets "ic_profile.png" with the last ZDTMediaItem argument set to
        /// true, while a real photo passes false.
        /// </summary>
        public ZDTChannelItem(Brarovo.Solrivik.Service.Model.GecoUser user, int order)
        {
            CategoryId = user.Id;
            Name = user.FirstName;
            if (user.PhotoMedia?.Url != null)
            {
                urlImage = user.PhotoMedia.Url;
                imageMediaItem = new ZDTMediaItem(urlImage, user.Id, false, false);
            }
            else
            {
                urlImage = "ic_profile.png";
                imageMediaItem = new ZDTMediaItem(urlImage, user.Id, false, true);
            }
            NameDefault = user.FirstName;
            Order = order;
        }

        /// <summary>
        /// The isLocalImg flag goes straight to ZDTMediaItem as its last argument, matching how the
        /// user constructor marks its fallback profile image.
        /// </summary>
        public ZDTChannelItem(string id, string name, string urlImage, bool isLocalImg = false)
        {
            CategoryId = id;
            Name = name;
            this.urlImage = urlImage;
            NameDefault = name;
            imageMediaItem = new ZDTMediaItem(urlImage, id, false, isLocalImg);
        }

        public ZDTChannelItem(IEnumerable<ContentField> zdtContent)
        {
            Reload(zdtContent);
        }

        #endregion Constructor


        #region Methods

        /// <summary>
        /// Fields are handled in sequence, so a later field with the same path overwrites an
        /// earlier one. A field whose path matches no case is ignored, and a property that no field
        /// touches keeps its previous value.
        /// </summary>
        public void Reload(IEnumerable<ContentField> zdtContent)
        {
            foreach (var field in zdtContent)
            {
                // A null field yields a null path, which matches no case, so the field is skipped.
                switch (field?.Path)
                {
                    case TITLE__GROUP_PATH:
                        string title = field?.Value?.FirstOrDefault();
                        Name = title;
                        break;
                    case ORDER_GROUP_PATH:
                        var orderString = field?.Value?.FirstOrDefault();
                        if (!string.IsNullOrWhiteSpace(orderString) && int.TryParse(orderString, out int outInt))
                        {
                            Order = outInt;
                        }
                        else
                        {
                            // An empty or non-numeric order falls back to int.MaxValue, so an
                            // ascending sort puts it after every numbered item. For example, "3"
                            // gives 3, while "abc" or "" gives int.MaxValue.
                            Order = int.MaxValue;
                        }
                        break;
                    case ICON_GROUP_PATH:
                        var media = field?.Media?.FirstOrDefault();
                        // The icon URL stored in urlImage is read back from the new ZDTMediaItem's
                        // ImageUrl rather than taken from media.Url.
                        imageMediaItem = new ZDTMediaItem(media?.Url, media?.Id, false, false);
                        urlImage = imageMediaItem.ImageUrl;
                        break;
                    case CHANNELS_PATH:
                        // A null ContentFields leaves the previous channel list untouched.
                        // Otherwise the list is rebuilt from each group, and only entries whose
                        // path is channel_id add their first value, which may itself be null.
                        if (field.ContentFields != null)
                        {
                            channels_Id = new List<string>();
                            foreach (var channelGroup in field.ContentFields)
                            {
                                foreach (var channelField in channelGroup)
                                {
                                    var channelTipe = channelField?.Path;
                                    if (channelTipe != null)
                                    {
                                        switch (channelTipe)
                                        {
                                            case CHANNELS_ID_PATH:
                                                channels_Id.Add(channelField?.Value?.FirstOrDefault());
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case CHANNELS_ID_GROUP_PATH:
                        // A single-id group replaces the whole list with one element. When both
                        // the channels and channel_id_group paths appear, whichever comes later
                        // decides the list.
                        channels_Id = new List<string> { field?.Value?.FirstOrDefault() };
                        break;
                }
            }
        }
        /// <summary>
        /// Ids are joined with " OR ", and no separator follows the last one. For example,
        /// ["a","b"] gives "authorId:'a' OR authorId:'b'". An empty list returns "", and
        /// Channels_Id must not be null.
        /// </summary>
        public string GetQuery()
        {
            string query = "";

            for (int i = 0; i < Channels_Id.Count; i++)
            {
                if (Channels_Id.Count > 1)
                {
                    if ((i + 1) < Channels_Id.Count)
                    {
                        query += AUTHOR_ID + ":'" + Channels_Id[i] + "' OR ";
                    }
                    else
                    {
                        query += AUTHOR_ID + ":'" + Channels_Id[i] + "'";
                    }
                }
                else
                {
                    // With exactly one id the query is assigned rather than appended, giving
                    // "authorId:'x'".
                    query = AUTHOR_ID + ":'" + Channels_Id.FirstOrDefault() + "'";
                }
            }
            return query;
        }

        #endregion Methods
    }
}
