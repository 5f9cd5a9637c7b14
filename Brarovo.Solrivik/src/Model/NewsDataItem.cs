/*
 * Wraps one news record from the service layer in an observable object so the UI can bind to it.
 * Each setter goes through SetProperty, and the constructor fills every property once from the
 * record. It renames the service's Spanish fields to English properties and keeps both raw and
 * HTML-decoded copies of the summary and the title. The image path is turned into a URI through
 * RouterUtils. A null record leaves every property null.
 */
using System.Net;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class NewsDataItem : ObservableObject
    {
        private string summary;
        private string decodedSummary;
        private string content;
        private string articleId;
        private string createDate;
        private string type;
        private string title;
        private string decodedTitle;
        private string url;
        private string urlImage;       

        public string Summary 
        {
            get => summary;
            set => SetProperty(ref summary, value);
        }

        public string DecodedSummary 
        {
            get => decodedSummary;
            set => SetProperty(ref decodedSummary, value);
        }

        public string Content 
        {
            get => content;
            set => SetProperty(ref content, value);
        }

        public string ArticleId 
        {
            get => articleId;
            set => SetProperty(ref articleId, value);
        }

        public string CreateDate 
        {
            get => createDate;
            set => SetProperty(ref createDate, value);
        }

        public string Type 
        {
            get => type;
            set => SetProperty(ref type, value);
        }

        public string Title 
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public string DecodedTitle 
        {
            get => decodedTitle;
            set => SetProperty(ref decodedTitle, value);
        }

        public string Url 
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        public string UrlImage 
        {
            get => urlImage;
            set => SetProperty(ref urlImage, value);
        }
        
        /// <summary>
        /// Reads the backing fields on each access. With type "Blog" and createDate "today" it
        /// gives "Blog - today", and null fields interpolate as empty, so a null record gives " -
        /// ".
        /// </summary>
        public string FooterText => $"{type} - {createDate}";

        public NewsDataItem(NewsData newsData)
        {
            // With no record there is nothing to map, so the item keeps all properties null rather
            // than throwing.
            if (newsData == null)
                return;

            Summary = newsData.Resumen;
            // This reads Summary, so it must follow the assignment above. The raw text is kept,
            // and the decoded copy turns entities into characters, for example "&amp;" into "&".
            DecodedSummary = WebUtility.HtmlDecode(Summary);
            Content = newsData.Contenido;
            ArticleId = newsData.ArticleId;
            CreateDate = newsData.CreateDate;
            Type = newsData.Type;
            Title = newsData.Titulo;
            // Like DecodedSummary, this reads Title, so it must follow the Title assignment on the
            // line above.
            DecodedTitle = WebUtility.HtmlDecode(Title);
            Url = newsData.Url;
            // Unlike Url, the image path is not copied as-is but passed through
            // RouterUtils.GetUriFromPath.
            UrlImage = RouterUtils.GetUriFromPath(newsData.UrlImagen);
        }

    }
}
