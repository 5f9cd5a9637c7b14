/*
 * Shows advertisement details and reacts to each change of the current page. On a change it queues
 * a load of the neighbouring advertisement items on the bound view model and records an analytics
 * page view for the shown advertisement. The handler is attached in the constructor, re-attached
 * on every appearance and detached on disappearance. Loads go through one TaskQueue, which Dispose
 * releases.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Tablon.Service.Services;
using Brarovo.Solrivik.Tablon.ViewModels;

using Brarovo.Solrivik.Tablon.ContentViews;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Factory;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public partial class TBAdvertisementDetailsPageForiOS : IDisposable
    {
        private readonly TaskQueue taskQueue;

        public TBAdvertisementDetailsPageForiOS()
        {
            InitializeComponent();
            this.taskQueue = new TaskQueue();
            this.CurrentPageChanged += LoadAdvertisementItem;

        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // View model initialisation runs on a thread-pool task that is not awaited, so the
            // first appearance does not wait for it.
            Task.Run(async () =>
            {
                await BindingContext.InitAsync();
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding leaves exactly one subscription, even though the constructor
            // already subscribed and the page can appear many times.
            this.CurrentPageChanged -= LoadAdvertisementItem;
            this.CurrentPageChanged += LoadAdvertisementItem;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Unsubscribing here stops neighbour loads and view tracking while hidden;
            // OnAppearing subscribes again.
            this.CurrentPageChanged -= LoadAdvertisementItem;
        }

        private void LoadAdvertisementItem(object sender, EventArgs e)
        {
            var viewModel = ((BindableObject)sender).BindingContext as TBAdvertisementDetailsViewModelForiOS;
            this.taskQueue.Enqueue(viewModel.LoadSideAdvertisementItemsAsync).ConfigureAwait(false);
            // With no current item the id is null, and the null is passed on to the page track.
            TrackAdvertisement(viewModel?.CurrentAdvertisementItem?.Id);
        }

        private void TrackAdvertisement(string advertisementId)
            => GoogleAnalyticsService.SetAnalyticsPageView(PageTrackFactory.CreateAdvertisementDetailPageTrack(advertisementId));

        private void OnImagesClicked(object sender, Brarovo.Solrivik.Tablon.ContentViews.ImageCollection e)
        {
            // Passes the position of the tapped image in its list, so the third image gives 2.
            BindingContext?.ImagesTap(e.Images.IndexOf(e.CurrentImage));
        }

        public void Dispose()
        {
            this.taskQueue.Dispose();
        }
    }
}
