/*
 * Shows an observation summary card. When the binding context becomes an ObservationSummaryItem,
 * the card copies that item's selected category into the base view's CategoryItemProperty. A
 * detail tap broadcasts the bound item through MessagingCenter, and the translate action switches
 * the item's TranslatedTitle between a fetched translation and null. Each handler ignores repeated
 * taps with its own flag, which is reset after a delay.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public partial class BCObservationSummaryView : BCObservationBaseView
    {
        protected Frame FrameView => FrameViewXaml;

        protected Frame MultiFrameView => MultiFrameViewXaml;

        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();
        private bool isTranslating = false;
        private bool canTap = true;

        public BCObservationSummaryView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (this.BindingContext is ObservationSummaryItem observationItem)
            {
                SetValue(CategoryItemProperty, observationItem.SelectedCategory);
            }
        }

        private void ObservationDetailTapped(object sender, EventArgs e)
        {
            if (canTap)
            {
                MessagingCenter.Send<ObservationBaseItem>(BindingContext as ObservationBaseItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE");
                canTap = false;
                // Timer callback returns false, so it fires once and reopens taps after one
                // second.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    canTap = true;
                    return false;
                });
            }
        }

        private async void TranslateObservationSummary(object sender, EventArgs e)
        {
            if (isTranslating == true)
            {
                return;
            }

            try
            {
                isTranslating = true;
                var observationItem = this.BindingContext as ObservationSummaryItem;
                // A translation already exists, so clearing it switches back to the original
                // title; the finally block still runs on this return.
                if (observationItem?.TranslatedTitle != null)
                {
                    observationItem.TranslatedTitle = null;
                    return;
                }
                // A locale such as "pt-BR" is sent as "pt_BR".
                var appLanguage = LocalizeService.GetLocale().Replace('-', '_');
                var request = new BCTranslateRequest(observationItem.ContentId, appLanguage, new string[] { "title" });
                var translationItem = new BCTranslationItem(await translateService.GetTranslationAsync(request), appLanguage, false);

                if (translationItem?.TranslatedList != null)
                {
                    // Only the first entry is kept, matching the single "title" field requested.
                    observationItem.TranslatedTitle = translationItem.TranslatedList.FirstOrDefault();
                }
            }
            catch (Exception)
            {
                // The translation could not be fetched, so the original Title stays shown.
            }
            finally
            {
                // Runs after success, clearing or failure, holding isTranslating for 500 ms more
                // so rapid double taps are ignored.
                await Task.Delay(500);
                isTranslating = false;
            }
        }
    }
}
