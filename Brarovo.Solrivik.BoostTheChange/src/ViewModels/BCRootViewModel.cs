using System;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service.Model.Activity;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// State of the BoostTheChange root page: bottom bar, its notification badge and the option
    /// picker shown over the pages.
    /// </summary>
    public class BCRootViewModel : BCBaseViewModel
    {
        private readonly IBCActivityService activityService = DependencyService.Get<IBCActivityService>();

        private bool isBottomBarVisible = true;
        private bool isPickerVisible;
        private string notificationCount;

        public bool IsBottomBarVisible
        {
            get => isBottomBarVisible;
            set => SetProperty(ref isBottomBarVisible, value);
        }

        public bool IsPickerVisible
        {
            get => isPickerVisible;
            set => SetProperty(ref isPickerVisible, value);
        }

        /// <summary>
        /// Unread notifications, as the service counts them.
        /// </summary>
        public string NotificationCount
        {
            get => notificationCount;
            set => SetProperty(ref notificationCount, value);
        }

        public ICommand OutOfPickerTapCommand { get; }

        public ICommand PickerOptionSelectedCommand { get; }

        public BCRootViewModel()
        {
            OutOfPickerTapCommand = new Command(OutOfPickerTapCommandHandler);
            PickerOptionSelectedCommand = new Command<RootPickerItem>(PickerOptionSelectedCommandHandler);
        }

        /// <summary>
        /// Reads the notification count for the badge; a failed read keeps the previous count.
        /// </summary>
        public async void GetNotifications()
        {
            try
            {
                BCNotificationsCount count = await activityService.GetMyNotificationCount();
                if (count != null)
                {
                    NotificationCount = count.TotalNotifications;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private void OutOfPickerTapCommandHandler()
        {
            BCRootPage.RootPageInstance.HidePicker();
        }

        /// <summary>
        /// The picker closes and the option's command runs with the option itself, whose
        /// CommandParameter carries the item it acts on.
        /// </summary>
        private void PickerOptionSelectedCommandHandler(RootPickerItem pickerItem)
        {
            BCRootPage.RootPageInstance.HidePicker();
            if (pickerItem?.Command?.CanExecute(pickerItem) == true)
            {
                pickerItem.Command.Execute(pickerItem);
            }
        }
    }
}
