/*
 * A page that, each time it appears, hands its view model a command that moves the carousel
 * forward one item and stops at the last item.
 */
using CarouselView.FormsPlugin.Abstractions;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Tablon.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public partial class TBInfoPage : TBInfoPageXaml
    {
        public TBInfoPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The command is assigned again on every appearance, replacing any earlier one.
            BindingContext.OnArrowClick = new Command(OnArrowClicked);
        }

        private void OnArrowClicked()
        {
            // With 3 items, position 2 is the last, so a click there does nothing.
            if (InfoCarousel.Position < InfoCarousel.ItemsSource.GetCount() - 1)
            {
                InfoCarousel.Position = InfoCarousel.Position + 1;
            }
        }
    }
}
