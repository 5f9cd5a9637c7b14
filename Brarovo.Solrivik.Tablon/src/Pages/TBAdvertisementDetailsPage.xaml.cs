/*
 * Code-behind for an advertisement details card carousel: after a card swipes away, it scrolls the
 * cards behind back to the top, and it passes image taps to the binding context.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.ContentViews;
using PanCardView;
using PanCardView.EventArgs;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace Brarovo.Solrivik.Tablon.Pages
{
    public partial class TBAdvertisementDetailsPage : TBAdvertisementDetailsPageXaml
    {
        public TBAdvertisementDetailsPage()
        {
            InitializeComponent();
        }

        private async void OnAdvertisementItemDisappearing(CardsView view, ItemDisappearingEventArgs args)
        {
            if (CarouselControl.CurrentBackViews.IsNotNullOrEmpty())
            {
                // The filter is deferred, so it runs over the back views only when the loop runs
                // after the delay.
                var backAdvertisementsView = CarouselControl.CurrentBackViews.Where(v => v is TBAdvertisementDetail).Cast<TBAdvertisementDetail>();
                await Task.Delay(300);

                foreach (var card in backAdvertisementsView)
                {
                    card.ScrollToTop();
                }
            }
        }

        void OnImagesClicked(object sender, ImageCollection e)
        {
            // The tap is skipped when BindingContext is null; an image missing from Images passes
            // -1.
            BindingContext?.ImageTap(e.Images.IndexOf(e.CurrentImage));
        }
    }
}
