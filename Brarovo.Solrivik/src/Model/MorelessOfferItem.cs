/*
 * Wraps an offer record as a bindable item. The constructor copies the text fields and builds the
 * offer link as a Uri. It then resolves the more-info route into a download item through the
 * download service. Because LoadOfferProperties is async void, the constructor returns before
 * DownloadItem is set. Bindings receive that value later through its property-change notification.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Model
{
    public class MorelessOfferItem : ObservableObject
    {
        private string id;

        public string Id
        {
            get => id;
            set => SetProperty(ref id, value, nameof(Id));
        }

        private string title;

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value, nameof(Title));
        }

        private string description;

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value, nameof(Description));
        }

        private Uri offerUri;

        public Uri OfferUri
        {
            get => offerUri;
            set => SetProperty(ref offerUri, value, nameof(OfferUri));
        }

        private DownloadItem downloadItem;

        public DownloadItem DownloadItem
        {
            get => downloadItem;
            set => SetProperty(ref downloadItem, value, nameof(DownloadItem));
        }

        private bool hasMoreInfo;

        public bool HasMoreInfo
        {
            get => hasMoreInfo;
            set => SetProperty(ref hasMoreInfo, value, nameof(HasMoreInfo));
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the service is already resolved
        /// when LoadOfferProperties uses it.
        /// </summary>
        private readonly IDownloadService downloadService = DependencyService.Get<IDownloadService>();

        public MorelessOfferItem(MorelessOfferSlr offer)
        {
            LoadOfferProperties(offer);
        }

        private async void LoadOfferProperties(MorelessOfferSlr offer)
        {
            // A null offer leaves every property at its default, including HasMoreInfo false and
            // DownloadItem null.
            if (offer == null)
            {
                return;
            }

            Id = offer.Id;
            Title = offer.Title;
            Description = offer.Offer;
            OfferUri = GetOfferUri(offer.OfferLink);
            // This is the only awaited step, so the other properties are already set and notified
            // before the file name lookup finishes.
            DownloadItem = await GetDownloadItem(offer.MoreInfoUrl);
        }

        private async Task<DownloadItem> GetDownloadItem(string route)
        {
            if (route == null)
            {
                return null;
            }

            // HasMoreInfo turns true as soon as a route exists, before the file name has been
            // fetched.
            HasMoreInfo = true;
            var document = RouterUtils.GetUriFromPath(route);

            return new DownloadItem(await downloadService.GetFileNameAsync(document), document);
        }

        private Uri GetOfferUri(string route)
        {
            try
            {
                return route == null ? null : new Uri(route);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return Uri.TryCreate("https://" + route, UriKind.Absolute, out var fallback) ? fallback : null;
            }
        }
    }
}
