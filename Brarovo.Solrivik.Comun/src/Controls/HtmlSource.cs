/*
 * Holds HTML prepared for display together with an optional base URL for local web resources.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
	public class HtmlSource
	{
		public string Html { get; private set; }

		public string BaseUrl { get; private set; }

		public bool ContainsBaseUrl => !string.IsNullOrEmpty(BaseUrl);

		private readonly IImageDownloaderService imageDownloaderService = DependencyService.Get<IImageDownloaderService>();

		public HtmlSource(string html, string webContentFolder = null)
		{
			// URLs are rewritten first, then every "secure-src" substring becomes "src", so <img
			// secure-src="a.png"> ends up as <img src="a.png">.
			Html = RouterUtils.ReplaceUrlsContent(html).Replace("secure-src", "src");

			if (!string.IsNullOrEmpty(webContentFolder))
			{
				BaseUrl = PlatformService.GetWebContentResources(webContentFolder);
			}
		}

		/// <summary>
		/// Stores the string exactly as given, without the constructor's rewriting.
		/// </summary>
		public void ReplaceHtml(string html)
		{
			Html = html;
		}
	}
}
