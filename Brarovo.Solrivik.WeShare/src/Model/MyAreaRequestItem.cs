using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.WeShare.Model
{
    /// <summary>
    /// View model for one request to join an activity, bound through SetProperty so each change
    /// raises a property notification.
    /// </summary>
    public class MyAreaRequestItem : ObservableObject
    {
        private string advertisementId;
        /// <summary>
        /// Id del anuncio
        /// </summary>
        public string AdvertisementId
        {
            get { return advertisementId; }
            set { SetProperty(ref advertisementId, value); }
        }

        private ActivityItem advertisement;
        /// <summary>
        /// Anuncio al que se le aplica la solicitud
        /// </summary>
        public ActivityItem Advertisement
        {
            get { return advertisement; }
            set { SetProperty(ref advertisement, value); }
        }

        private string state;
        /// <summary>
        /// Estado de la solicitud
        /// </summary>
        public string State
        {
            get { return state; }
            set { SetProperty(ref state, value); }
        }

        private bool isPending;
        /// <summary>
        /// Pendiente de solicitudes
        /// </summary>
        public bool IsPending
        {
            get { return isPending; }
            set { SetProperty(ref isPending, value); }
        }

        private bool isApproved;
        /// <summary>
        /// Aprobado SI
        /// </summary>
        public bool IsApproved
        {
            get { return isApproved; }
            set { SetProperty(ref isApproved, value); }
        }

        private bool isRejected;
        /// <summary>
        /// Aprobado NO
        /// </summary>
        public bool IsRejected
        {
            get { return isRejected; }
            set { SetProperty(ref isRejected, value); }
        }

        private bool isConfirmed;
        /// <summary>
        /// Confirmado por completar la actividad
        /// </summary>
        public bool IsConfirmed
        {
            get { return isConfirmed; }
            set { SetProperty(ref isConfirmed, value); }
        }

        private int numberOfPeople;
        /// <summary>
        /// Número de personas que desean realizar la actividad
        /// </summary>
        public int NumberOfPeople
        {
            get { return numberOfPeople; }
            set { SetProperty(ref numberOfPeople, value); }
        }
       
        private string userName;
        /// <summary>
        /// Usuario que envió la solicitud
        /// </summary>
		public string UserName
        {
            get { return userName; }
            set { SetProperty(ref userName, value); }
        }

        private string userImage;
        /// <summary>
        /// Foto de perfil del usuario
        /// </summary>
		public string UserImage
        {
            get { return userImage; }
            set { SetProperty(ref userImage, value); }
        }

        public MyAreaRequestItem()
        {
        }

        public MyAreaRequestItem(Advertisement advertisement)
        {
            // Reads advertisement members directly, so a null advertisement throws here.
            AdvertisementId = advertisement.Id;

			// Only the exact upper-case strings below set a flag; any other or null state leaves
			// all four flags false, and at most one flag is ever set here.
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
            UserName = advertisement.UserName;
            // Stores the URL built from the image value rather than the raw value.
            UserImage = RouterUtils.GetWeShareUserUrlImage(advertisement.UserImage);
            // A missing party size becomes 0.
            NumberOfPeople = advertisement.NumberOfPeople.GetValueOrDefault();
        }

        /// <summary>
        /// Crea un ActivityItem a partir de un anuncio  publicado por el usuario
        /// </summary>
        /// <returns>The published activity item.</returns>
        /// <param name="advertisement">Advertisement.</param>
		public static MyAreaRequestItem CreatePublishedActivityItem(Advertisement advertisement)
        {
			// Uses the empty constructor, so the id, state flags, user fields and party size keep
			// their defaults; only Advertisement is filled.
			var publishedActivityItem = new MyAreaRequestItem();
			publishedActivityItem.Advertisement = new ActivityItem(advertisement, null);
            publishedActivityItem.Advertisement.IsPublished = true;
			return publishedActivityItem;
        }

        /// <summary>
        /// Crea un ActivityItem para una actividad solicitada por el usuario
        /// </summary>
        /// <returns>The requested activity item.</returns>
        /// <param name="advertisement">Requested advertisement.</param>
        public static MyAreaRequestItem CreateRequestedActivityItem(Advertisement advertisement)
        {
            // Request fields come from the outer advertisement, while the displayed activity comes
            // from its nested advertisement member.
            var requestedActivityItem = new MyAreaRequestItem(advertisement);
			requestedActivityItem.Advertisement = new ActivityItem(advertisement.advertisement, null);
            // Marks the item as requested by the user, the counterpart of the published case
            // above.
            requestedActivityItem.Advertisement.IsPublished = false;
            return requestedActivityItem;
        }
    }
}
