using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A GECO user as the comments show it: id, user name, full name and photo.
    /// </summary>
    public class InetGecoUserItem : ObservableObject
    {
        private string id;
        private string userName;
        private string fullName;
        private string photo;

        public string Id
        {
            get => id;
            set => SetProperty(ref id, value);
        }

        public string UserName
        {
            get => userName;
            set => SetProperty(ref userName, value);
        }

        public string FullName
        {
            get => fullName;
            set => SetProperty(ref fullName, value);
        }

        public string Photo
        {
            get => photo;
            set => SetProperty(ref photo, value);
        }

        public InetGecoUserItem()
        {
        }

        public InetGecoUserItem(GecoUser gecoUser)
        {
            Reload(gecoUser);
        }

        /// <summary>
        /// A null user leaves the item unchanged; a user without photo gets the profile icon.
        /// </summary>
        public void Reload(GecoUser gecoUser)
        {
            if (gecoUser == null)
            {
                return;
            }

            Id = gecoUser.Id;
            UserName = gecoUser.UserName;
            FullName = string.Join(" ", new[] { gecoUser.FirstName, gecoUser.MiddleName, gecoUser.LastName }.Where(n => !string.IsNullOrWhiteSpace(n)));
            Photo = string.IsNullOrEmpty(gecoUser.PhotoMedia?.Url) ? "ic_profile.png" : gecoUser.PhotoMedia.Url.GetGraphQLUrlImage();
        }
    }
}
