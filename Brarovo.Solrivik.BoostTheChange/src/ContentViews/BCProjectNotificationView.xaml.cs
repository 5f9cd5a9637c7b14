/*
 * A project card that caps its width, shows a notification row only when the bound project's
 * notification has a type, opens the project detail through MessagingCenter on tap, and toggles a
 * translated title. Taps and translation requests are each guarded by a flag that re-opens after a
 * short delay, so rapid repeats are dropped.
 */
using System;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Services;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public partial class BCProjectNotificationView : Grid
    {
        private bool isTranslating;

        private readonly IBCTranslateQLService translateService =
           Xamarin.Forms.DependencyService.Get<IBCTranslateQLService>();

        public BCProjectNotificationView()
        {
            InitializeComponent();

            // With a 375-wide screen the request is 300; with 280 it stays 280.
            WidthRequest = Math.Min(Globals.ScreenWidth, 300);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var item = BindingContext as BCProjectItem;

            if (item == null)
                return;

            // Sets the attached notification property on this Grid itself, so bindings inside the
            // notification row can read it.
            SetValue(BCListedNotification.NotificationItemProperty, item.Notification);
            NotificationItem.IsVisible = item.Notification?.NotificationType != null;
        }

        private bool canTap = true;

        private void ProjectDetailTapped(object sender, EventArgs e)
        {
            if (canTap)
            {
                Xamarin.Forms.MessagingCenter.Send(BindingContext as BCProjectItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT");

                canTap = false;
                // Returning false makes the timer fire once, so further taps are ignored for one
                // second.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    canTap = true;
                    return false;
                });
            }
        }

        async void TranslateProject(object sender, EventArgs e)
        {
            if (isTranslating)
                return;

            try
            {
                isTranslating = true;
                var project = BindingContext as BCProjectItem;
                // A second tap clears an existing translation instead of fetching it again, so the
                // button toggles.
                if (project?.TranslatedTitle != null)
                {
                    project.TranslatedTitle = null;
                    return;
                }

                // A locale such as "en-US" becomes "en_US".
                var appLanguage = LocalizeService.GetLocale().Replace('-', '_');

                var request = new BCTranslateRequest(project.ContentId, appLanguage, new[] { "title" });

                var responseItem = new BCTranslationItem(await translateService.GetTranslationAsync(request), appLanguage, false);

                if (responseItem?.TranslatedList != null)
                    project.TranslatedTitle = responseItem.TranslatedList.FirstOrDefault();
            }
            catch (Exception)
            {
                // A failed request leaves the text it could not load as it was.
            }
            finally
            {
                // Runs after every path, including the early return, so the guard stays set for
                // 500 ms after each attempt.
                await Task.Delay(500);
                isTranslating = false;
            }
        }
    }
}
