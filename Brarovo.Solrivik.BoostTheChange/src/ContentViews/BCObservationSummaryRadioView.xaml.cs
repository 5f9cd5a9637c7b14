/*
 * Shows an observation summary card that reports taps through MessagingCenter and switches its
 * title between original and translated text. A radio tap sends the bound item as a selection,
 * while view-more sends it at most once per second. Translation either clears a shown translated
 * title or fetches one in the app locale, and a flag drops overlapping requests until half a
 * second after each one ends.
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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCObservationSummaryRadioView : BCObservationBaseView
    {
        /// <summary>
        /// Resolved once per view instance, when the field is initialized.
        /// </summary>
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();

        /// <summary>
        /// Set on entry to TranslateObservationSummary and cleared only in its finally block, so
        /// taps during a request are ignored.
        /// </summary>
        private bool isTranslating = false;
        protected Frame FrameView => FrameViewXaml; //Needed for subclassing

        protected Frame MultiFrameView => MultiFrameViewXaml; //Needed for subclassing

        /// <summary>
        /// Cleared after each view-more message and restored by a one-shot timer.
        /// </summary>
        private bool canTap = true;
        public BCObservationSummaryRadioView()
        {
            InitializeComponent();
        }

        private void RadioButton_Tapped(object sender, EventArgs e)
        {
            MessagingCenter.Send(BindingContext as ObservationBaseItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_OBSERVATION_SELECTED");
        }

        void ViewMore_Tapped(object sender, EventArgs e)
        {
            if (canTap)
            {
                MessagingCenter.Send(BindingContext as ObservationBaseItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE");

                canTap = false;
                // Returning false stops the timer after its first tick, so repeat taps within one
                // second send nothing.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    canTap = true;
                    return false;
                });
            }
        }

        private async void TranslateObservationSummary(object sender, EventArgs e)
        {
            if (isTranslating)
            {
                return;
            }
            try
            {
                isTranslating = true;
                var observationItem = BindingContext as ObservationSummaryItem;
                // A tap while a translation is shown clears it, so the button toggles back to the
                // original title.
                if (observationItem?.TranslatedTitle != null)
                {
                    observationItem.TranslatedTitle = null;
                }
                else
                {
                    // A locale such as "es-ES" becomes "es_ES".
                    var appLanguage = LocalizeService.GetLocale().Replace('-', '_');
                    var request = new BCTranslateRequest(observationItem.ContentId, appLanguage, new[] { "title" });
                    var response = (await this.translateService.GetTranslationAsync(request));
                    var translatedText = new BCTranslationItem(response, appLanguage, false);
                    if (translatedText?.TranslatedList != null)
                    {
                        // Only the first entry is used, since the request asked for the title
                        // field alone.
                        observationItem.TranslatedTitle = translatedText.TranslatedList.FirstOrDefault();
                    }
                }
            }
            catch (Exception)
            {
                // A failed request leaves the card showing the text it already had.
            }
            finally
            {
                // Runs after both success and failure, keeping the flag set for 500 ms more to
                // absorb double taps.
                await Task.Delay(500);
                isTranslating = false;
            }
        }
    }
}
