/*
 * Holds a user's rating for one place. When the command fires, it updates the local rating at
 * once, closes every popup after a short delay on the main thread, sends the rating to the service
 * and applies the returned rating to the place, logging any error.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class TravelInRatingViewModel : BaseViewModel
    {
        private readonly TravelInPlaceItem travelInPlaceItem;

        private int rating;
        public int Rating
        {
            get => rating;
            set => SetProperty(ref rating, value);
        }

        public ICommand RatingChangedCommand { get; }
        private ITravelInService travelInService = DependencyService.Get<ITravelInService>();

        public TravelInRatingViewModel(TravelInPlaceItem travelInPlaceItem) : base()
        {
            this.travelInPlaceItem = travelInPlaceItem;
            // UserRating must not be null here, or the constructor throws.
            Rating = travelInPlaceItem.UserRating.Value;
            RatingChangedCommand = new Command<int>(RatingChangedCommandHandler);
        }

        private async Task SendRatingAsync(int newRating)
        {
            try
            {
                // The local rating changes and the popup closes before the request is sent, so
                // neither waits for the service.
                travelInPlaceItem.UserRating.UpdateRating(newRating);
                WaitAndClosePopup();
                var travelInRatingPlace = await travelInService.SendRatingPlaceAsync(new TravelInRatingPlaceRequest(travelInPlaceItem.IdPlaceItem, newRating));
                travelInPlaceItem.UpdateRating(new TravelInRatingPlaceItem(travelInRatingPlace));
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private void WaitAndClosePopup()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // After 100 ms on the main thread, every open popup is popped, not only this one.
                await Task.Delay(100);
                await PopupNavigation.Instance.PopAllAsync();
            });
        }

        private void RatingChangedCommandHandler(int newRating)
        {
            SendRatingAsync(newRating).ConfigureAwait(false);
        }
    }
}
