/*
 * Code-behind for a radio-style observation row. Taps on the row and on its view-more control are
 * published through MessagingCenter with the bound item as payload. A translate action toggles a
 * fetched translation of the item's description. Separate flags drop repeated view-more and
 * translate taps while an earlier one is still settling.
 */
#region Using Directives

using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion Using Directives

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCObservationRadioView : BCObservationBaseView
    {

        protected Frame FrameView { get { return FrameViewXaml; } }
        protected Frame MultiFrameView { get { return MultiFrameViewXaml; } }
        readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();
        bool canTap = true;

        public BCObservationRadioView()
        {
            InitializeComponent();
        }

        void RadioButton_Tapped(object sender, EventArgs e)
        {
            // The payload is null when the binding context is not an ObservationBaseItem.
            MessagingCenter.Send(BindingContext as ObservationBaseItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_OBSERVATION_SELECTED");
        }

        void ViewMore_Tapped(object sender, EventArgs e)
        {
            if (canTap)
            {
                MessagingCenter.Send(BindingContext as ObservationBaseItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE");
                canTap = false;
                // Returning false makes the timer fire once, so view-more taps are ignored for one
                // second after a send.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    canTap = true;
                    return false;
                });
            }
        }

        bool isTranslating;
        async void TranslateObservation(object sender, EventArgs e)
        {
            if (isTranslating)
            {
                return;
            }
            try
            {
                isTranslating = true;
                ObservationItem observationItem = BindingContext as ObservationItem;
                // A tap while a translation is shown clears it instead of fetching again, so the
                // action works as a toggle.
                if (observationItem?.TranslatedDescription != null)
                {
                    observationItem.TranslatedDescription = null;
                    return;
                }
                // Dashes become underscores, so "es-ES" is sent as "es_ES".
                var appLanguage = LocalizeService.GetLocale().Replace('-', '_');
                BCTranslateRequest request = new BCTranslateRequest(observationItem.ContentId, appLanguage, new string[] { "description" });
                BCTranslationItem translatedStringDictionary = new BCTranslationItem(await translateService.GetTranslationAsync(request), appLanguage, false);
                if (translatedStringDictionary?.TranslatedList != null)
                {
                    // Only the first translated string is kept, matching the single "description"
                    // field requested.
                    observationItem.TranslatedDescription = translatedStringDictionary.TranslatedList?.FirstOrDefault();
                }
            }
            catch (Exception)
            {
                // A failed request leaves the description untranslated.
            }
            finally
            {
                // The finally block also runs after the clearing return, so both paths keep the
                // flag set for half a second and a quick double tap cannot toggle twice.
                await Task.Delay(500);
                isTranslating = false;
            }

        }
    }
}
