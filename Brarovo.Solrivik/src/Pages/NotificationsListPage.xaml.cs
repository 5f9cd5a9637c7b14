/*
 * Forwards the inbox list's events to the view model. The first appearance runs RefreshCommand,
 * each row that comes into view goes to OnItemAppearingCommand, and delete menu items pass their
 * CommandParameter to DeleteNotificationCommand.
 */
using System;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The notifications inbox: pull to refresh, pages on scroll, a tap opens the notification's
    /// route and marks it read, the row's action deletes it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsListPage : NotificationsListPageXaml
    {
        public NotificationsListPage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            BindingContext?.RefreshCommand.Execute(null);
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            BindingContext?.OnItemAppearingCommand.Execute(e.Item);
        }

        private async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            NotificationsList.SelectedItem = null;
            if (e.Item is InetNotificationItem notification)
            {
                // Awaited before navigating, so the read state is sent first. A notification with
                // no route is only marked as read.
                await BindingContext.SetNotificationReadAsync(notification.Key);
                if (!string.IsNullOrEmpty(notification.Route))
                {
                    await NavigationServiceFacade.NavigateAsync(notification.Route);
                }
            }
        }

        private void OnDeleteClicked(object sender, EventArgs e)
        {
            // A sender that is not a MenuItem passes null to the command.
            BindingContext?.DeleteNotificationCommand.Execute((sender as MenuItem)?.CommandParameter);
        }
    }
}
