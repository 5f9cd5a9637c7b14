using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Helpers
{
    /// <summary>
    /// The animations of the BoostTheChange home. Each call adds one new animation view to the
    /// layout and fades it in; the caller removes the older one.
    /// </summary>
    public static class AnimationHelper
    {
        private const uint FADE_IN_MILLISECONDS = 1000;

        public static Task MainAnimationHome(Layout<View> layout, string url)
        {
            return AddAnimationAsync(layout, url, Aspect.AspectFill);
        }

        public static Task SmartSummaryAnimationHome(Layout<View> layout, string url)
        {
            return AddAnimationAsync(layout, url, Aspect.AspectFit);
        }

        /// <summary>
        /// The configured animation is a media of the content back-end; with no address nothing
        /// is added.
        /// </summary>
        private static async Task AddAnimationAsync(Layout<View> layout, string url, Aspect aspect)
        {
            var source = url.GetGraphQLUrlImage(RouterUtils.ErrorImageEnum.Animation);
            if (layout == null || source == null)
            {
                return;
            }

            var animation = new CachedImage
            {
                Source = source,
                Aspect = aspect,
                Opacity = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            layout.Children.Add(animation);
            await animation.FadeTo(1, FADE_IN_MILLISECONDS);
        }
    }
}
