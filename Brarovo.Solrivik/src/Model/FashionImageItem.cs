/*
 * Holds one fashion image URL, with an optional video URL that also decides IsVideo.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
	public class FashionImageItem : ObservableObject
	{
		private string url;
		private bool isVideo;
		private string urlVideo;

		public string Url { get => url; set => SetProperty(ref url, value); }
		public bool IsVideo { get => isVideo; private set => SetProperty(ref isVideo, value); }
		public string UrlVideo { get => urlVideo; set => SetProperty(ref urlVideo, value); }

		public FashionImageItem(string imageUrl, string videoUrl = null)
		{
			Url = imageUrl;
			UrlVideo = videoUrl;
			// IsVideo can only be set privately, so it is fixed here from the constructor
			// argument.
			IsVideo = !string.IsNullOrEmpty(videoUrl);
		}
	}
}
