/*
 * Turns a GecoUser into a bindable user and updates it when the user or a follow action changes.
 * Reload copies the fields, builds follow and channel items, works out whether this is the
 * signed-in user and whether a channel is being impersonated, and picks a photo URL or a theme
 * icon. Derived flags such as IsFollowed, HasFollowRequest and HasChannels are announced by hand
 * when the values they read change. The follow methods change only local state.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Utils;
using Brarovo.Solrivik.InStories.Services;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Model
{
    public class GecoUserItem : ObservableObject
    {
        #region Properties
        private string idGecoUser;
        private string userName;
        private string fullName;
        private string photo;
        /// <summary>
        /// Set by Reload. It tells ReloadPlaceholderPhoto that a real photo is shown, which the
        /// icon must not replace.
        /// </summary>
        private bool hasPhoto;
        private bool isOwnUser;
        private bool isSiteActivated;
        private bool isImpersonating;
        private FollowerState followingState;
        private FollowItem itsFollow;
        private FollowItem myFollow;
        private IEnumerable<GecoUserItem> channels;
        private int followersCount;
        private int followsCount;

        public string IdGecoUser
        {
            get => idGecoUser;
            set => SetProperty(ref idGecoUser, value);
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

        public bool IsOwnUser
        {
            get => isOwnUser;
            set => SetProperty(ref isOwnUser, value);
        }

        public bool IsSiteActivated
        {
            get => isSiteActivated;
            set => SetProperty(ref isSiteActivated, value);
        }

        public bool IsImpersonating
        {
            get => isImpersonating;
            set => SetProperty(ref isImpersonating, value);
        }

        public FollowerState FollowingState
        {
            get => followingState;
            set
            {
                // IsFollowed and IsPendingAcceptanceMyFollow read this state, so both are raised
                // on every set, even when the value is the same.
                SetProperty(ref followingState, value);
                OnPropertyChanged(nameof(IsFollowed));
                OnPropertyChanged(nameof(IsPendingAcceptanceMyFollow));
            }
        }

        public bool IsFollowed => FollowingState == FollowerState.Following;

        public bool IsPendingAcceptanceMyFollow => FollowingState == FollowerState.PendingAcceptance;

        /// <summary>
        /// Follow from this user to the signed-in user (the request the signed-in user validates).
        /// </summary>
        public FollowItem ItsFollow
        {
            get => itsFollow;
            set => SetProperty(ref itsFollow, value);
        }

        /// <summary>
        /// Follow from the signed-in user to this user.
        /// </summary>
        public FollowItem MyFollow
        {
            get => myFollow;
            set => SetProperty(ref myFollow, value);
        }

        public IEnumerable<GecoUserItem> Channels
        {
            get => channels;
            set => SetProperty(ref channels, value);
        }

        /// <summary>
        /// This user asked to follow the signed-in user, who has not accepted yet.
        /// </summary>
        public bool HasFollowRequest => ItsFollow != null && !ItsFollow.IsValidated;

        /// <summary>
        /// The signed-in user has channels to impersonate (and is not impersonating one).
        /// </summary>
        public bool HasChannels => IsOwnUser && !IsImpersonating && Channels != null && Channels.Any();

        public int FollowersCount
        {
            get => followersCount;
            set => SetProperty(ref followersCount, value);
        }

        public int FollowsCount
        {
            get => followsCount;
            set => SetProperty(ref followsCount, value);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// A null user leaves every property at its default, including a null Photo, because the
        /// placeholder icon is never set.
        /// </summary>
        public GecoUserItem(GecoUser gecoUser)
        {
            Reload(gecoUser);
        }
        #endregion

        /// <summary>
        /// A null user leaves the item unchanged.
        /// </summary>
        public void Reload(GecoUser gecoUser)
        {
            if (gecoUser == null)
                return;

            IdGecoUser = gecoUser.Id;
            UserName = gecoUser.UserName;
            // Blank name parts are dropped, so "A", null, "B" gives "A B" and not a double space.
            FullName = string.Join(" ", new[] { gecoUser.FirstName, gecoUser.MiddleName, gecoUser.LastName }.Where(n => !string.IsNullOrWhiteSpace(n)));
            IsSiteActivated = gecoUser.IsSiteActivated;
            FollowingState = gecoUser.FollowingState;
            FollowersCount = gecoUser.CountFollowers;
            FollowsCount = gecoUser.CountFollows;
            ItsFollow = gecoUser.ItsFollow != null ? new FollowItem(gecoUser.ItsFollow) : null;
            MyFollow = gecoUser.MyFollow != null ? new FollowItem(gecoUser.MyFollow) : null;
            // Each channel also becomes a user item. Having no channels gives an empty list, never
            // null.
            Channels = gecoUser.ChannelsPerSite?.Select(c => new GecoUserItem(c)).ToList() ?? new List<GecoUserItem>();

            GecoUser ownUser = Facades.Get<IInStoriesUserService>()?.OwnUser;
            // Equal ids mark the own user. An empty id never matches, and with no user service or
            // no signed-in user the result is false.
            IsOwnUser = ownUser != null && !string.IsNullOrEmpty(IdGecoUser) && IdGecoUser == ownUser.Id;
            // While a channel is impersonated, the own user is that channel and every request
            // carries the impersonation header.
            IsImpersonating = IsOwnUser && Facades.Get<IHeadersStore>()?.HasHeader(Comun.Utils.Constants.IMPERSONATION_HEADER_NAME) == true;

            // Both flags read several properties set above, so they are announced once after all
            // of them are set.
            OnPropertyChanged(nameof(HasFollowRequest));
            OnPropertyChanged(nameof(HasChannels));

            // No PhotoMedia or an empty Url makes hasPhoto false and shows the theme icon.
            // Otherwise the URL is passed through GetGraphQLUrlImage.
            hasPhoto = !string.IsNullOrEmpty(gecoUser.PhotoMedia?.Url);
            if (hasPhoto)
            {
                Photo = gecoUser.PhotoMedia.Url.GetGraphQLUrlImage();
            }
            else
            {
                ReloadPlaceholderPhoto();
            }
        }

        /// <summary>
        /// Users without a photo show the profile icon of the current theme.
        /// </summary>
        public void ReloadPlaceholderPhoto()
        {
            if (!hasPhoto)
            {
                // A dark requested theme picks the white icon. Any other theme, or no running
                // Application, picks the dark one. Calling this again after a theme change updates
                // the icon.
                Photo = Application.Current?.RequestedTheme == OSAppTheme.Dark ? "ic_profile_full_white.png" : "ic_profile_full.png";
            }
        }

        /// <summary>
        /// A follow waits for the other user to accept it.
        /// </summary>
        public void FollowingRequestSent()
        {
            // Only local state changes here: IsPendingAcceptanceMyFollow becomes true and
            // IsFollowed false.
            FollowingState = FollowerState.PendingAcceptance;
        }

        public void UnFollowingRequestSent()
        {
            // Clears both IsFollowed and IsPendingAcceptanceMyFollow locally.
            FollowingState = FollowerState.NoFollowing;
        }

        /// <summary>
        /// The request this user sent to the signed-in user is accepted.
        /// </summary>
        public void ValidateFollowingRequestSent()
        {
            if (ItsFollow != null)
            {
                // The FollowItem is changed in place, so setting ItsFollow raises nothing and
                // HasFollowRequest has to be announced by hand. With no request, nothing happens.
                ItsFollow.IsValidated = true;
                OnPropertyChanged(nameof(HasFollowRequest));
            }
        }
    }
}
