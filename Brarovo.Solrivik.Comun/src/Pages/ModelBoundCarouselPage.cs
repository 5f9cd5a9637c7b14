/*
 * Hosts a carousel page bound to a typed view model, gives that view model the page's Navigation
 * if it has none, records appear and disappear events through Tracker, and offers subclasses a
 * hook that runs on the first appearance.
 */
using System.Linq.Expressions;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Brarovo.Solrivik.Comun.Pages
{
    public abstract class ModelBoundCarouselPage<TViewModel> : CarouselPage where TViewModel : BaseViewModel
    {
        /// <summary>
        /// Stays true until the base OnFirstAppearing runs, so an override that skips base makes
        /// the hook run on every appearance.
        /// </summary>
        private bool isFirstAppear;
        protected ModelBoundCarouselPage()
        {
            this.isFirstAppear = true;
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
        protected TViewModel ViewModel
        {
            get { return this.BindingContext as TViewModel; }
        }

        /// <summary>
        /// Hides the base property, so the extra logic runs only when the page is assigned through
        /// this type. The getter returns null when the context is not a TViewModel.
        /// </summary>
        public new TViewModel BindingContext
        {
            get
            {
                return base.BindingContext as TViewModel;
            }
            set
            {
                base.BindingContext = value;
                // A Navigation already set on the view model is kept and never replaced.
                if (this.BindingContext != null && this.BindingContext.Navigation == null)
                {
                    this.BindingContext.Navigation = this.Navigation;
                }
                this.OnPropertyChanged(ObjectExtensions.GetPropertyName<TViewModel>(() => this.BindingContext));
            }
        }

        protected override void OnAppearing()
        {
            Tracker.TrackEvent(new PageAppearingEventTrace(this));
            base.OnAppearing();
            if (this.isFirstAppear)
            {
                this.OnFirstAppearing();
            }
        }

        protected override void OnDisappearing()
        {
            Tracker.TrackEvent(new PageDisappearingEventTrace(this));
            base.OnDisappearing();
        }

        protected virtual void OnFirstAppearing()
        {
            this.isFirstAppear = false;
        }
    }
}
