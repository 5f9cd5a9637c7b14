using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// A web form shown in a modal page: its address, the cookies and the basic authentication it
    /// is loaded with, and a command that closes the page.
    /// </summary>
    public class HybridWebViewModel : BaseViewModel
    {
        private bool hasNavigationBar = true;
        private bool notUseSafeArea;

        public Uri Uri { get; }
        public IEnumerable<Cookie> Cookies { get; }
        public IBasicAuthentication BasicAuthentication { get; }

        public bool HasNavigationBar
        {
            get => hasNavigationBar;
            set => SetProperty(ref hasNavigationBar, value);
        }

        public bool NotUseSafeArea
        {
            get => notUseSafeArea;
            set => SetProperty(ref notUseSafeArea, value);
        }

        public ICommand CloseCommand { get; }

        /// <summary>
        /// A url that is not absolute is taken on the INET host.
        /// </summary>
        public HybridWebViewModel(string url, IEnumerable<Cookie> cookies, IBasicAuthentication basicAuthentication) : base(null)
        {
            if (!string.IsNullOrEmpty(url))
            {
                Uri = Uri.IsWellFormedUriString(url, UriKind.Absolute) ? new Uri(url) : new Uri(new Uri(Comun.Utils.RouterUtils.GetBaseUrl()), url);
            }
            Cookies = cookies;
            BasicAuthentication = basicAuthentication;
            CloseCommand = new Command(async () => await PopModalAsync());
        }
    }
}
