/*
 * Base view model that sends every bindable change through ObservableObject.SetProperty. It holds
 * Navigation, Title, Subtitle, Icon and a pair of busy flags. Each navigation helper does nothing
 * when Navigation is null. Each instance gets a logger named after its runtime type.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ViewModels
{
    public class BaseViewModel : ObservableObject
    {
        private INavigation navigation;
        public const string NavigationPropertyName = "Navigation";

        public INavigation Navigation
        {
            get { return navigation; }
            // The name is given explicitly and matches NavigationPropertyName, so bindings
            // listening for "Navigation" are notified.
            set { SetProperty(ref navigation, value, NavigationPropertyName); }
        }

        protected Logger log;

        public BaseViewModel(INavigation navigation = null)
        {
            Navigation = navigation;
            // GetType() returns the derived class, so each subclass logs under its own full type
            // name and not under BaseViewModel.
            log = LoggerFactory.GetLogger(GetType());
        }

        /// <summary>
        /// This is a plain auto-property with no change notification, so bindings won't see changes
        /// to it.
        /// </summary>
        public bool IsInitialized {get;set;}= false;

        public async Task PushModalAsync(Page page)
        {
            // With no navigation the task completes at once and nothing is pushed, so view models
            // built without navigation can still call these helpers.
            if (Navigation != null)
                await Navigation.PushModalAsync(page);
        }

        public async Task PopModalAsync()
        {
            if (Navigation != null)
                await Navigation.PopModalAsync();
        }

        public async Task PushAsync(Page page)
        {
            if (Navigation != null)
                await Navigation.PushAsync(page);
        }

        public async Task PopAsync()
        {
            if (Navigation != null)
                await Navigation.PopAsync();
        }

        bool isBusy = false;
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                SetProperty(ref isBusy, value);
                // IsNotBusy is updated only here, and its setter is private, so it always stays
                // the inverse of IsBusy and both raise change notifications.
                IsNotBusy = !isBusy;
            }
        }

        bool isNotBusy = true;
        public bool IsNotBusy
        {
            get
            {
                return isNotBusy;
            }
            private set
            {
                SetProperty(ref isNotBusy, value);
            }
        }

        string title = string.Empty;
        public const string TitlePropertyName = "Title";

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                SetProperty(ref title, value);
            }
        }

        string subTitle = string.Empty;

        public string Subtitle
        {
            get
            {
                return subTitle;
            }
            set
            {
                SetProperty(ref subTitle, value);
            }
        }

        private string icon;

        public string Icon
        {
            get { return icon; }
            set { SetProperty(ref icon, value); }
        }
    }
}
