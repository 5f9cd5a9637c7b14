/*
 * Bindable view of a follow relation between an origin and a destination user, with its validated
 * and mutual flags and its id. The constructor and later refreshes go through Reload, which
 * creates the two user items the first time and after that reloads them in place, so views bound
 * to those user objects keep the same instances.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.InStories.Service.Model;

namespace Brarovo.Solrivik.InStories.Model
{
    public class FollowItem : ObservableObject
    {
        #region Properties

        private string idFollow;
        private GecoUserItem userOrigin;
        private bool isValidated;
        private bool mutualFollow;
        private GecoUserItem userDestination;

        public string IdFollow
        {
            get => idFollow;
            set => SetProperty(ref idFollow, value);
        }

        public GecoUserItem UserOrigin
        {
            get => userOrigin;
            set => SetProperty(ref userOrigin, value);
        }
        
        public bool IsValidated
        {
            get => isValidated;
            set => SetProperty(ref isValidated, value);
        }

        public bool MutualFollow
        {
            get => mutualFollow;
            set => SetProperty(ref mutualFollow, value);
        }

        public GecoUserItem UserDestination
        {
            get => userDestination;
            set => SetProperty(ref userDestination, value);
        }

        #endregion

        #region Constructors

        public FollowItem(Follow follow)
        {
            Reload(follow);
        }

        #endregion

        /// <summary>
        /// A null follow leaves all properties unchanged. The destination is handled before the
        /// origin, and the scalar fields are copied last.
        /// </summary>
        public void Reload(Follow follow)
        {
            if (follow == null)
                return;

            if (UserDestination == null)
                UserDestination = new GecoUserItem(follow.UserDestination);
            else
                UserDestination.Reload(follow.UserDestination);

            if (UserOrigin == null)
                UserOrigin = new GecoUserItem(follow.UserOrigin);
            else
                UserOrigin.Reload(follow.UserOrigin);

            IsValidated = follow.Validated;
            MutualFollow = follow.MutualFollow;
            IdFollow = follow.Id;
        }
    }
}
