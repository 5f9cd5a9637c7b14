/*
 * A summary version of the observation card built on BCObservationBaseView. After the base
 * handling, a binding context of type ObservationSummaryItem sets the category, the notification
 * and the notification's visibility. A tap on the card broadcasts a view-more message with the
 * item, at most once per second. The translate tap toggles only a translated title. This class
 * keeps its own translation service and isTranslating flag, separate from the base class's private
 * ones.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public partial class BCObservationSummaryNotificationView : BCObservationBaseView
    {
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();
        /// <summary>
        /// Cleared only when a tap is accepted, then restored by a one-shot timer after one second;
        /// taps inside that window do nothing.
        /// </summary>
        private bool canTap = true;
        private bool isTranslating;
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        /// <summary>
        /// These expose the frames declared in XAML to subclasses.
        /// </summary>
        protected Frame FrameView => FrameViewXaml;

        protected Frame MultiFrameView => MultiFrameViewXaml;

        public BCObservationSummaryNotificationView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Runs after the base method, so a summary item has these values set by this block
            // even when the base class skipped them.
            if (BindingContext is ObservationSummaryItem observationBaseItem)
            {
                SetValue(CategoryItemProperty, observationBaseItem.SelectedCategory);
                SetValue(BCListedNotification.NotificationItemProperty, observationBaseItem.Notification);
                NotificationItem.IsVisible = observationBaseItem.Notification != null && observationBaseItem.Notification.NotificationType != null;
            }
        }

        void ObservationDetailTapped(object sender, System.EventArgs e)
        {
            if (canTap)
            {
                // The message name is a plain string, so subscribers must use exactly the same
                // text to receive the bound item.
                MessagingCenter.Send(BindingContext as ObservationBaseItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE");
                canTap = false;

                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    canTap = true;
                    return false;
                });
            }
        }

        private async void TranslateObservationSummary(object sender, System.EventArgs e)
        {
            if (isTranslating)
                return;

            try
            {
                isTranslating = true;

                var observationItem = BindingContext as ObservationSummaryItem;
                // A null context returns here, and the finally block still keeps the flag set for
                // half a second.
                if (observationItem == null)
                    return;
                if (observationItem?.TranslatedTitle != null)
                {
                    observationItem.TranslatedTitle = null;
                    return;
                }

                string appLanguage = Comun.Services.LocalizeService.GetLocale().Replace('-', '_');
                // Only the "title" field is requested, so no description translation is set here.
                var request = new BCTranslateRequest(
                    observationItem.ContentId,
                    appLanguage,
                    new[] { "title" });

                var translationItem = new BCTranslationItem(await translateService.GetTranslationAsync(request), appLanguage, false);

                if (translationItem?.TranslatedList != null)
                {
                    // The first entry of the list becomes the title; when TranslatedList is null
                    // the title stays untranslated.
                    observationItem.TranslatedTitle = translationItem.TranslatedList.FirstOrDefault();
                }
            }
            catch (Exception)
            {
                // A failed request leaves the card showing the text it already had.
            }
            finally
            {
                // Keeps the flag set for half a second after each outcome, including the
                // clear-and-return path and failures.
                await Task.Delay(500);
                isTranslating = false;
            }
        }
    }
}
