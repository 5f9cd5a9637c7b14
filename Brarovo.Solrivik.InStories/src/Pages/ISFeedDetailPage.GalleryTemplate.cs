/*
 * Builds one gallery item: a cached image bound to the item's medium thumbnail, wrapped in a
 * zoomable view whose zoom and double-tap events go to this page's handlers.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.InStories.Pages
{
	public partial class ISFeedDetailPage : ISFeedDetailPageXaml
	{
		/// <summary>
		/// Each call builds a new view tree, so no item shares views with another.
		/// </summary>
		object LoadDataTemplate()
		{
			var feedImage = new CachedImage
			{
				StyleId = "FeedImage",
				Aspect = Aspect.AspectFit,
				RetryCount = 0,
				ErrorPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("img_default_feed.png"),
				LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("img_default_feed.png")
			};
			// The path resolves against each item's binding context, so the image follows its own
			// item.
			feedImage.SetBinding(CachedImage.SourceProperty, new Binding("Thumbnail.Medium"));

			var zoomableViewGallery = new ZoomableView { StyleId = "ZoomableViewGallery" };
			// A separate name scope per item lets both views be found by these names within that
			// item's tree.
			INameScope nameScope = new NameScope();
			NameScope.SetNameScope(zoomableViewGallery, nameScope);
			nameScope.RegisterName("ZoomableViewGallery", zoomableViewGallery);
			nameScope.RegisterName("FeedImage", feedImage);

			// Every built item subscribes the same page handlers, so all items report zoom and tap
			// to this page.
			zoomableViewGallery.OnPreZoomStart += OnPreZoomStart;
			zoomableViewGallery.OnZoomStart += OnZoomStart;
			zoomableViewGallery.OnZoomEnd += OnZoomEnd;
			zoomableViewGallery.OnZoomChanged += OnZoomChanged;
			zoomableViewGallery.OnDoubleTap += OnDoubleTap;

			zoomableViewGallery.SetValue(ContentView.ContentProperty, feedImage);
			return zoomableViewGallery;
		}
	}
}
