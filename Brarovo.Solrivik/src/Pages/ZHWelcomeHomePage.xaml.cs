/*
 * Shows a welcome page built around a hybrid web view bound to a ZHWelcomeHomeViewModel. On first
 * appearance it points the platform's web view at the view model's welcome URI, with its basic
 * authentication and a language header. Each appearance restores the header scroll position and
 * marks ZH as the current site. Later appearances also re-run view model initialization. Back
 * presses are kept inside the web view, and the web view is cleaned up whenever the page
 * disappears.
 */
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public class ZHTrendsPageXaml : ModelBoundContentPage<ZHTrendsViewModel>
    {
        public ZHTrendsPageXaml()
        {
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZHWelcomeHomePage : ZHWelcomeHomePageXaml
    {
        
        /// <summary>
        /// Set by OnFirstAppearing and cleared at the end of OnAppearing, so OnAppearing can tell
        /// the initial showing apart from later returns to the page.
        /// </summary>
        bool isFirstAppearing;

        public ZHWelcomeHomePage() 
            : base()
        {
            InitializeComponent();
        }       

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            isFirstAppearing = true;

            // Android uses HybridWebView and every other platform uses iOSHybridWebView. Each gets
            // the same credentials and a fresh header dictionary holding only the language header,
            // and the URI is assigned last.
            if (Device.RuntimePlatform == Device.Android)
            {
                this.HybridWebView.BasicAuthentication = BindingContext.BasicAuthentication;
                this.HybridWebView.Headers = new Dictionary<string, string>();
                this.HybridWebView.Headers.Add(Comun.Utils.RouterUtils.GetLanguageHeader());
                this.HybridWebView.Uri = BindingContext.UriWelcome;
            }
            else
            {
                this.iOSHybridWebView.BasicAuthentication = BindingContext.BasicAuthentication;
                this.iOSHybridWebView.Headers = new Dictionary<string, string>();
                this.iOSHybridWebView.Headers.Add(Brarovo.Solrivik.Comun.Utils.RouterUtils.GetLanguageHeader());
                this.iOSHybridWebView.Uri = BindingContext.UriWelcome;
            }                            
        }   

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Restores the header's saved horizontal scroll offset when a header item exists.
            if (BindingContext?.ZHHeaderItem != null)
                this.ZHHeaderView.ScrollTo(BindingContext.ZHHeaderItem.CurrentScrollX);

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.ZHValue;
        
            // Later appearances re-run initialization without awaiting it. The first is skipped
            // only if OnFirstAppearing ran beforehand and set the flag.
            if (!isFirstAppearing)
                BindingContext.InitializeAsync().ConfigureAwait(false);

            isFirstAppearing = false;
        }

        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                if (HybridWebView.CanGoBack)
                {
                    HybridWebView.GoBack();                    
                }

            }
            // Returning true consumes every back press, so this page is never popped by the back
            // button. Android just steps back through web history when it can.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Cleans up the same platform-specific web view that OnFirstAppearing configured.
            if (Device.RuntimePlatform == Device.Android)
            {
                this.HybridWebView.Cleanup();
            }
            else
            {
                this.iOSHybridWebView.Cleanup();
            }
        }
    }

    public class ZHWelcomeHomePageXaml : ModelBoundContentPage<ZHWelcomeHomeViewModel>
    {
        public ZHWelcomeHomePageXaml()
        {
        }
    }
}
