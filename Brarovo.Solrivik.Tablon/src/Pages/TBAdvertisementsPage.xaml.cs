/*
 * Shows the advertisement list and opens a details page when an item is tapped. The list view
 * reports taps as id strings through a command wired in the constructor. The view model is
 * initialized on the page's first appearance. The details page gets the current page number, the
 * paging state, the tapped item and the whole item list from the view model.
 */
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Services;
using Brarovo.Solrivik.Tablon.ViewModels;
using System;

using Xamarin.Forms;

using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Tablon.Factory;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public partial class TBAdvertisementsPage : TBAdvertisementsPageXaml
    {

        public TBAdvertisementsPage()
        {
            this.InitializeComponent();

            // The list view passes the tapped advertisement's id, and navigation is awaited inside
            // the command's async lambda.
            AdvertisementsFlowListView.AdvertisementTappedCommand =
                            new Command<string>(async (string id) => await NavigateToDetailAsync(id));
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            BindingContext.Initialize();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Forwards the disappearing event to the list view after the base page handles it.
            this.AdvertisementsFlowListView.OnDisappearing();
        }


        private async Task NavigateToDetailAsync(string advertisementId)
        {
            // The item is found by matching the id against each Id; if no item matches,
            // FirstOrDefault hands null to the factory.
            await this.Navigation.PushAsync(PageFactory.CreateAdvertisementDetailsPage(BindingContext.CurrentAdvertisementPage,
                                                                                        BindingContext.AdvertisementsPaging,
                                                                                        BindingContext.AdvertisementItems.FirstOrDefault(a => advertisementId.Equals(a.Id)),
                                                                                        BindingContext.AdvertisementItems));
        }
        
    }



}
