using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Service.Model;

namespace Brarovo.Solrivik.WeShare.Model
{
    /// <summary>
    /// One request to join a trip, the car twin of MyAreaRequestItem: the request's state flags,
    /// the requester and the trip it applies to.
    /// </summary>
    public class NextTripRequestItem : ObservableObject
    {
        private const string EXPRESS_REQUEST_TYPE = "EXPRESS";

        private string advertisementId;
        /// <summary>
        /// Id del anuncio
        /// </summary>
        public string AdvertisementId
        {
            get { return advertisementId; }
            set { SetProperty(ref advertisementId, value); }
        }

        private ShareCarItem advertisement;
        /// <summary>
        /// Viaje al que se le aplica la solicitud
        /// </summary>
        public ShareCarItem Advertisement
        {
            get { return advertisement; }
            set { SetProperty(ref advertisement, value); }
        }

        private bool isPending;
        public bool IsPending
        {
            get { return isPending; }
            set { SetProperty(ref isPending, value); }
        }

        private bool isApproved;
        public bool IsApproved
        {
            get { return isApproved; }
            set { SetProperty(ref isApproved, value); }
        }

        private bool isRejected;
        public bool IsRejected
        {
            get { return isRejected; }
            set { SetProperty(ref isRejected, value); }
        }

        private bool isConfirmed;
        public bool IsConfirmed
        {
            get { return isConfirmed; }
            set { SetProperty(ref isConfirmed, value); }
        }

        private bool isExpressRequest;
        /// <summary>
        /// Solicitud de viaje exprés
        /// </summary>
        public bool IsExpressRequest
        {
            get { return isExpressRequest; }
            set { SetProperty(ref isExpressRequest, value); }
        }

        private int numberOfPeople;
        public int NumberOfPeople
        {
            get { return numberOfPeople; }
            set { SetProperty(ref numberOfPeople, value); }
        }

        private string userName;
        public string UserName
        {
            get { return userName; }
            set { SetProperty(ref userName, value); }
        }

        private string userImage;
        public string UserImage
        {
            get { return userImage; }
            set { SetProperty(ref userImage, value); }
        }

        public NextTripRequestItem()
        {
        }

        /// <summary>
        /// Builds the request fields from a booking; only the exact upper-case states set a flag.
        /// </summary>
        public NextTripRequestItem(Advertisement advertisement)
        {
            AdvertisementId = advertisement.Id;
            switch (advertisement.State)
            {
                case "APPROVED":
                    IsApproved = true;
                    break;
                case "REJECTED":
                    IsRejected = true;
                    break;
                case "PENDING":
                    IsPending = true;
                    break;
                case "CONFIRMED":
                    IsConfirmed = true;
                    break;
            }
            IsExpressRequest = advertisement.Type == EXPRESS_REQUEST_TYPE;
            UserName = advertisement.UserName;
            UserImage = RouterUtils.GetWeShareUserUrlImage(advertisement.UserImage);
            NumberOfPeople = advertisement.NumberOfPeople.GetValueOrDefault();
        }

        /// <summary>
        /// Crea un NextTripRequestItem a partir de un viaje publicado por el usuario
        /// </summary>
        public static NextTripRequestItem CreatePublishedTrip(Advertisement advertisement)
        {
            var publishedTripItem = new NextTripRequestItem();
            publishedTripItem.Advertisement = new ShareCarItem(advertisement, null);
            publishedTripItem.Advertisement.IsPublished = true;
            return publishedTripItem;
        }

        /// <summary>
        /// Crea un NextTripRequestItem para un viaje solicitado por el usuario: la solicitud es el
        /// anuncio exterior y el viaje su anuncio anidado
        /// </summary>
        public static NextTripRequestItem CreateRequestedTripItem(Advertisement advertisement)
        {
            var requestedTripItem = new NextTripRequestItem(advertisement);
            requestedTripItem.Advertisement = new ShareCarItem(advertisement.advertisement, null);
            requestedTripItem.Advertisement.IsPublished = false;
            return requestedTripItem;
        }
    }
}
