/*
 * Shows one observation card. When the binding context becomes an observation item, its selected
 * category is copied into the base view's category property. Tapping the detail area broadcasts
 * the item through MessagingCenter, then ignores further taps for one second. The translate action
 * toggles: an existing translation is cleared; otherwise the description is fetched for the app
 * locale and stored on the item.
 */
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
    public partial class BCObservationView : BCObservationBaseView
    {
        /// <summary>
        /// Blocks overlapping translate calls; stays set for the whole call and its trailing delay.
        /// </summary>
        bool isTranslating = false;

        protected Frame FrameView => FrameViewXaml;

        protected Frame MultiFrameView => MultiFrameViewXaml;

        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();
        /// <summary>
        /// Cleared on each accepted detail tap and set again by a one-shot timer.
        /// </summary>
        bool canTap = true;

        public BCObservationView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var observation = (BindingContext as Model.ObservationItem);
            if (observation != null)
            {
                SetValue(CategoryItemProperty, observation.SelectedCategory);
            }
        }

        private void ObservationDetailTapped(object sender, EventArgs e)
        {
            if (canTap)
            {
                MessagingCenter.Send(BindingContext as Model.ObservationBaseItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE");
                canTap = false;

                // Returning false stops the timer after its first run, so taps are accepted again
                // one second later.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    canTap = true;
                    return false;
                });
            }
        }

        private async void TranslateObservation(object sender, EventArgs e)
        {
            if (isTranslating) return;
            try
            {
                isTranslating = true;
                var observationItem = BindingContext as Model.ObservationItem;
                // A second tap on translate hides the translation instead of requesting it again;
                // the return still runs the finally block.
                if (observationItem?.TranslatedDescription != null)
                {
                    observationItem.TranslatedDescription = null;
                    return;
                }
                // The locale is sent with an underscore, so "en-US" becomes "en_US".
                string appLanguage = LocalizeService.GetLocale().Replace('-', '_');
                string[] translatedLabels = { "description" };
                BCTranslateRequest request = new BCTranslateRequest(observationItem.ContentId, appLanguage, translatedLabels);
                var translationResponse = await translateService.GetTranslationAsync(request);
                var translationItem = new Model.BCTranslationItem(translationResponse, appLanguage, false);
                if (translationItem?.TranslatedList != null)
                {
                    // Only the first translated entry is kept, matching the single "description"
                    // label requested.
                    observationItem.TranslatedDescription = translationItem?.TranslatedList?.FirstOrDefault();
                }
            }
            catch (Exception)
            {
                // A failed request leaves the text it could not load as it was.
            }
            finally
            {
                // Keeping the flag set half a second longer drops taps that arrive just after the
                // work ends.
                await Task.Delay(500);
                isTranslating = false;
            }
        }
    }
}
