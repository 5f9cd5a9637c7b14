using System.Collections.Generic;
using System.Net;
using Brarovo.Solrivik.Comun.ViewModels;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// A web page shown inside the app (PublicWebPage): its address, the cookies the web view
    /// sends and whether the page may rotate.
    /// </summary>
    public class PublicWebViewModel : BaseViewModel
    {
        private string url;
        private IEnumerable<Cookie> cookies;

        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        public IEnumerable<Cookie> Cookies
        {
            get => cookies;
            set => SetProperty(ref cookies, value);
        }

        public bool AllowRotation { get; }

        public PublicWebViewModel(string url, bool allowRotation = false) : base(null)
        {
            Url = url;
            AllowRotation = allowRotation;
        }
    }
}
