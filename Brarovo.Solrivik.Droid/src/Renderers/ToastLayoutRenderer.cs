/*
 * Builds the custom view shown for an in-app toast notification, registered with DependencyService
 * as the IToastLayoutCustomRenderer. Render inflates the toast layout, fills in the title and
 * description and picks an icon for the notification type from the app's push configuration. It
 * then positions the view below the top of the screen. The icon is fetched over HTTP by
 * GetImageBitmapFromUrl, which sends an Authorization header in both branches and uses the
 * packaged push_notification image when the response is empty.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Droid.Services.Toast;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Droid.Renderers;
using Java.Interop;
using Newtonsoft.Json;

[assembly: Xamarin.Forms.Dependency(typeof(ToastLayoutRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class ToastLayoutRenderer : IToastLayoutCustomRenderer
    {
        public virtual View Render(Activity activity, ToastNotificationType type, string title, string description, object context)
        {
            var view = activity.LayoutInflater.Inflate(Droid.Resource.Layout.ToastNotificationLayout, null);

            var titleTextView = view.FindViewById<Android.Widget.TextView>(Droid.Resource.Id.title_textview);
            var descriptionTextView = view.FindViewById<Android.Widget.TextView>(Droid.Resource.Id.description_textview);
            var imageView = view.FindViewById<Android.Widget.ImageView>(Droid.Resource.Id.notification_imageView);

            titleTextView.Text = title;
            descriptionTextView.Text = description;

            view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#8C000000"));

            int notificationType = (int)type;
            // The Push configuration is read as a dictionary whose "pushApp" entry holds a JSON
            // list; an item matches when its Id equals the type's numeric value as text, e.g. a
            // type with value 3 matches Id "3".
            List<PushAppItem> notifications = JsonConvert.DeserializeObject<List<PushAppItem>>(((Dictionary<string, object>)ConfigurationFacade.Configuration.Push)["pushApp"].ToString());
            PushAppItem notification = notifications.Find(x => x.Id == notificationType.ToString());

            if (notification != null)
            {
                string iconPath = RouterUtils.GetUriFromPath(notification.Icon);
                imageView.SetImageBitmap(GetImageBitmapFromUrl(iconPath));
            }
            else
            {
                imageView.SetImageResource(Droid.Resource.Drawable.push_notification);
            }

            var wm = Android.App.Application.Context.GetSystemService("window").JavaCast<IWindowManager>();

            var metrics = new DisplayMetrics();
            wm.DefaultDisplay.GetMetrics(metrics);

            // The vertical offset is 60 dp on tablets and 50 dp elsewhere, converted to pixels and
            // rounded up, e.g. 50 at density 2.75 gives 137.5, so 138.
            var dpiDevice = Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Tablet ? 60 : 50;

            int pixelsPorDpi = Convert.ToInt32(Math.Ceiling(dpiDevice * metrics.Density));

            view.SetY(pixelsPorDpi);

            //Adjust view to its default height
            view.SetMinimumHeight(140);

            return view;
        }

        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;
            try
            {
                using (var webClient = new WebClient())
                {
                    var headers = webClient.Headers;

                    // Credentials are sent for every icon URL, as a bearer value when
                    // IsOpenAMoAuth is set and basic otherwise.
                    if (Globals.IsOpenAMoAuth)
                    {
                        headers.Add(HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBearerHeaderValue?.ToString());
                    }
                    else
                    {
                        headers.Add(HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBasicHeaderValue?.ToString());
                    }

                    webClient.Headers = headers;
                    var imageBytes = webClient.DownloadData(url);

                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                    else
                    {
                        // An empty response falls back to the packaged icon, while an exception
                        // leaves the result null.
                        imageBitmap = BitmapFactory.DecodeResource(Xamarin.Forms.Forms.Context.Resources, Droid.Resource.Drawable.push_notification);
                    }
                }
            }
            catch
            {
                //igmnor error
            }
            return imageBitmap;
        }
    }

}
