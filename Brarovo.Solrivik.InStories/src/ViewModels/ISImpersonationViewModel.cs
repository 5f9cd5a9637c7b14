/*
 * Backs an impersonation view for one user. It holds that user, the parent navigation and a
 * callback, and sizes the channel list from the user's channel count. Its command passes the
 * chosen user on to the callback given by the creator.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    public class ISImpersonationViewModel : ISBaseViewModel
    {
        private GecoUserItem gecoUserItem;
        public GecoUserItem GecoUserItem {
            get => gecoUserItem;
            set => SetProperty(ref gecoUserItem, value);
        }

        private int channelsListHeightRequest;
        public int ChannelsListHeightRequest {
            get => channelsListHeightRequest;
            set => SetProperty(ref channelsListHeightRequest, value);
        }

        /// <summary>
        /// Defaults to 60; the list height below is computed from this value.
        /// </summary>
        private int rowChannelHeight = 60;
        public int RowChannelHeight {
            get => rowChannelHeight;
            set => SetProperty(ref rowChannelHeight, value);
        }

        public INavigation ParentNavigation { get; }
        public ICommand StartImpersonationCommand { get; }

        readonly Action<GecoUserItem> impersonationAction;

        public ISImpersonationViewModel() : base()
        {
            StartImpersonationCommand = new Command<GecoUserItem>(StartImpersonationCommandHandler);
        }

        public ISImpersonationViewModel(GecoUserItem gecoUser, INavigation parentNavigation,
                                        Action<GecoUserItem> impersonationAction) : this()
        {
            // Replaces the command already created by the chained parameterless constructor.
            StartImpersonationCommand = new Command<GecoUserItem>(StartImpersonationCommandHandler);
            this.impersonationAction = impersonationAction;
            GecoUserItem = gecoUser;
            ParentNavigation = parentNavigation;
            // Row height times channel count, e.g. 3 channels × 60 = 180; the value is not
            // recomputed if RowChannelHeight changes later.
            ChannelsListHeightRequest = RowChannelHeight * gecoUser.Channels.Count();
        }

        void StartImpersonationCommandHandler(GecoUserItem impersonationUser)
        {
            // With the parameterless constructor no callback is set, so the command does nothing.
            impersonationAction?.Invoke(impersonationUser);
        }
    }
}
