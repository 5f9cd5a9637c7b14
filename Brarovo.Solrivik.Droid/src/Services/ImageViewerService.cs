/*
 * Opens image viewer activities from the current activity: a carousel for a list of images, or a
 * single viewer for one. The intent carries the image URLs, the CredentialsService username and
 * password, and, when given, extra HTTP headers as JSON with Accept-Language added. GetHeaders
 * builds the default header set. The extra key constants must match the keys the viewer activities
 * read.
 */
using Android.Content;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Com.Valvivia.Plugins.CarouselViewer;
using Com.Valvivia.Plugins.ImageViewer;
using System.Collections.Generic;
using Brarovo.Solrivik.Services;
using Newtonsoft.Json;
using Brarovo.Solrivik.Droid.Services;
using System.Linq;
using Xamarin.Forms;

[assembly: Dependency(typeof(ImageViewerService))]
namespace Brarovo.Solrivik.Droid.Services
{
    public class ImageViewerService : IImageViewerService
    {
        //Extras
        private static readonly string USER = "user";
        public static readonly string PASSWORD = "password";
        public static readonly string IMAGES = "images";
        public static readonly string CURRENT_IMAGE = "current_image";
        public static readonly string IMAGE = "image";
        public static readonly string HEADERS = "headers";
        public void View(List<string> images, string currentImage, IDictionary<string, string> headers = null)
        {
            // The list and the current image pass through the same call with "thumb", so the
            // current image still matches its entry in the list.
            IList<string> imagesList = images.Select(x => ThumbnailItem.GetUriStringWithoutQueryParam(x, "thumb")).ToList();
            currentImage = ThumbnailItem.GetUriStringWithoutQueryParam(currentImage, "thumb");
            Intent intent = new Intent(CrossCurrentActivity.Current.Activity, typeof(CarouselImageViewerActivity));
            intent.PutStringArrayListExtra(IMAGES, imagesList);
            intent.PutExtra(CURRENT_IMAGE, currentImage);
            intent.PutExtra(USER, CredentialsService.Username);
            intent.PutExtra(PASSWORD, CredentialsService.Password);
            // With SingleTop, a viewer already at the top of the stack is reused instead of having
            // a second instance launched.
            intent.AddFlags(ActivityFlags.SingleTop);

            // An empty or null header set sends no headers extra at all, and Accept-Language is
            // then left out too.
            if (headers != null && headers.Any())
            {
                // The copy leaves the caller's dictionary unchanged, but the initializer uses Add,
                // so a caller that already has an "Accept-Language" key gets an ArgumentException.
                var headerExtended = new Dictionary<string, string>(headers)
                {
                    { "Accept-Language", LocalizeService.GetLocale() },
                };
                intent.PutExtra(HEADERS, JsonConvert.SerializeObject(headerExtended));
            }

            // If the current activity is not a MainActivity, the cast gives null and the next line
            // throws.
            MainActivity mainActivity = CrossCurrentActivity.Current.Activity as MainActivity;
            mainActivity.StartActivity(intent);
        }

        public void View(string image, IDictionary<string, string> headers = null)
        {
            Intent intent = new Intent(CrossCurrentActivity.Current.Activity, typeof(ImageViewerActivity));
            intent.PutExtra(IMAGE, image);
            intent.PutExtra(USER, CredentialsService.Username);
            intent.PutExtra(PASSWORD, CredentialsService.Password);
            intent.AddFlags(ActivityFlags.SingleTop);

            if (headers != null && headers.Any())
            {
                var headerExtended = new Dictionary<string, string>(headers)
                {
                    { "Accept-Language", LocalizeService.GetLocale() },
                };
                intent.PutExtra(HEADERS, JsonConvert.SerializeObject(headerExtended));
            }

            MainActivity mainActivity = CrossCurrentActivity.Current.Activity as MainActivity;
            // Only the single-image viewer is started for a result, with request code 4000; the
            // carousel is started without one.
            mainActivity.StartActivityForResult(intent, 4000);
        }

        /// <summary>
        /// Always includes the site header. The admin scope header is set to "true" only when an
        /// admin profile exists and is enabled.
        /// </summary>
        public IDictionary<string, string> GetHeaders()
        {
            var headers = new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.ZDTValue }
            };

            var adminUserService = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (adminUserService != null && adminUserService.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return headers;
        }
    }
}
