/*
 * Shows an observation card whose binding context is an ObservationItem, copying the item's
 * category and notification into inherited bindable properties and hiding the notification area
 * when there is none. Tapping the card sends the bound item through MessagingCenter under a
 * view-more key, then blocks taps for one second. The translate action toggles
 * TranslatedDescription: a shown translation is cleared, otherwise the description is fetched in
 * the app locale. Each handler has its own busy flag, so repeated taps are dropped.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCObservationNotificationView : BCObservationBaseView
    {
        /// <summary>
        /// Set while a translate toggle runs and for 500 ms after it, so taps in that window return
        /// at once.
        /// </summary>
        private bool isTranslating = false;
        public BCObservationNotificationView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ObservationItem observationItem = this.BindingContext as ObservationItem;
            if (observationItem != null)
            {
                this.SetValue(CategoryItemProperty, observationItem.SelectedCategory);
                this.SetValue(BCListedNotification.NotificationItemProperty, observationItem.Notification);
                NotificationItem.IsVisible = observationItem.Notification != null;
            }
        }

        #region construct

        protected Frame FrameView => FrameViewXaml;
        protected Frame MultiFrameView => MultiFrameViewXaml;

        #endregion

        #region Navegation

        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();

        private bool canTap = true;
        void ObservationDetailTapped(System.Object sender, System.EventArgs e)
        {
            if (canTap)
            {
                MessagingCenter.Send(BindingContext as ObservationBaseItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE");
                canTap = false;
                // The callback returns false, so the timer fires only once and allows taps again
                // after one second.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    canTap = true;
                    return false;
                });
            }
        }

        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();
        async void TranslateObservation(System.Object sender, System.EventArgs e)
        {
            if (isTranslating)
            {
                return;
            }
            try
            {
                isTranslating = true;
                var observationItem = this.BindingContext as ObservationItem;
                // A translation already shown is cleared instead of fetched again, which makes the
                // action a toggle; finally still runs here, so the 500 ms lockout applies too.
                if (observationItem?.TranslatedDescription != null)
                {
                    observationItem.TranslatedDescription = null;
                    return;
                }

                // The locale is changed to underscore form, for example es-ES becomes es_ES, and
                // only the description field is requested.
                var appLanguage = LocalizeService.GetLocale().Replace('-', '_');
                var translateRequest = new BCTranslateRequest(observationItem.ContentId, appLanguage, new string[] { "description" });

                var translation = new BCTranslationItem(await translateService.GetTranslationAsync(translateRequest), appLanguage, false);

                if (translation?.TranslatedList != null)
                {
                    // Only the first translated entry is used; exceptions go to debug output and
                    // leave TranslatedDescription as it was.
                    observationItem.TranslatedDescription = translation.TranslatedList.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
            finally
            {
                await Task.Delay(500);
                isTranslating = false;
            }
        }
        #endregion
    }
}
