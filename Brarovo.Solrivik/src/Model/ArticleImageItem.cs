/*
 * Describes one media entry of an article as a display URL plus a flag and link for video. All
 * three values are set through the constructor and notify on later changes.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class ArticleImageItem : ObservableObject
    {
        #region Variables

        private string url;
        private bool isVideo;
        private string urlVideo;

        #endregion

        #region Properties

        public string Url
        {
            get { return url; }
            set { SetProperty(ref url, value); }
        }

        public bool IsVideo
        {
            get { return isVideo; }
            set { SetProperty(ref isVideo, value); }
        }

        public string UrlVideo
        {
            get { return urlVideo; }
            set { SetProperty(ref urlVideo, value); }
        }

        #endregion

        #region Construct
        /// <summary>
        /// urlVideo is optional and stays null when omitted.
        /// </summary>
        public ArticleImageItem(string url, bool isVideo, string urlVideo = null)
        {
            LoadArticleImageProperties(url, isVideo, urlVideo);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the article image's properties
        /// </summary>
        /// <param name="url"></param>
        /// <param name="_isVideo"></param>
        /// <param name="_urlVideo"></param>
        private void LoadArticleImageProperties(string url, bool _isVideo, string _urlVideo)
        {
            Url = url;
            // This writes the backing field directly instead of going through the IsVideo setter,
            // so no change notification is raised for it. The other two values go through their
            // setters.
            isVideo = _isVideo;
            UrlVideo = _urlVideo;
        }

        #endregion
    }
}
