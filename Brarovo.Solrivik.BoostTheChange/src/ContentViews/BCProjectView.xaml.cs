/*
 * Shows one project as a card that opens its detail or translates its title in place. A tap
 * publishes the bound BCProjectItem through MessagingCenter so that a subscriber elsewhere can
 * open the detail page. The translate action works as a toggle on the item's TranslatedTitle. Two
 * flags, one for each handler, stop repeated taps.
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
using Device = Xamarin.Forms.Device;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public partial class BCProjectView : Frame
    {
        private bool isTranslating;
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();
        private bool canTap = true;

        public BCProjectView()
        {
            InitializeComponent();
            // The card width is capped at 300: a 360-wide screen gives 300, and a 280-wide screen
            // gives 280.
            WidthRequest = Math.Min(Globals.ScreenWidth, 300);
        }

        private void ProjectDetailTapped(object sender, EventArgs e)
        {
            if (canTap)
            {
                MessagingCenter.Send(BindingContext as BCProjectItem,
                    "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT");
                canTap = false;
                // The callback returns false, so the timer runs only once. Taps within one second
                // of a sent message do nothing.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    canTap = true;
                    return false;
                });
            }
        }

        private async void TranslateProject(object sender, EventArgs e)
        {
            // This skips a tap that arrives while a request, or the pause after one, is still
            // running.
            if (isTranslating)
                return;

            try
            {
                isTranslating = true;

                var project = BindingContext as BCProjectItem;
                // A title that is already translated is cleared, so a second tap shows the
                // original text again.
                if (project?.TranslatedTitle != null)
                {
                    project.TranslatedTitle = null;
                    return;
                }

                // For example, a locale of "en-US" becomes "en_US".
                var appLanguage = LocalizeService.GetLocale().Replace('-', '_');
                var requestTranslate = new BCTranslateRequest(project.ContentId, appLanguage, new string[] { "title" });
                var translatedItem =
                    new BCTranslationItem(await translateService.GetTranslationAsync(requestTranslate), appLanguage, false);
                // Only the first entry is used as the title. An empty list sets it to null.
                if (translatedItem?.TranslatedList != null)
                    project.TranslatedTitle = translatedItem.TranslatedList.FirstOrDefault();
            }
            catch (Exception)
            {
                // A failed request leaves the text it could not load as it was.
            }
            finally
            {
                // This pause also follows the early return and any failure, so the next tap is
                // accepted only after 500 ms.
                await Task.Delay(500);
                isTranslating = false;
            }
        }
    }
}
