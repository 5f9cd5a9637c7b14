/*
 * Hosts a content page bound to a typed view model, wired like the carousel variant, with extra
 * services for subclasses. A lock-guarded registry maps each request token to its source, so a
 * back press can cancel all pending work at once. While the page is visible it listens for
 * keyboard messages and forwards only real changes. Size allocations are compared with the last
 * size so that a width change reaches the orientation hook.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;


namespace Brarovo.Solrivik.Comun.Pages
{
    public abstract class ModelBoundContentPage<TViewModel> : ContentPage where TViewModel : BaseViewModel
    {
        /// <summary>
        /// Keyed by the token handed out, so callers only need the token to dismiss or query it.
        /// </summary>
        private Dictionary<CancellationToken,CancellationTokenSource> mCancellationTokenSources;
        private bool isFirstAppear;
        private double previousWidth;
        private double previousHeight;
        private object lockObj = new object();
        /// <summary>
        /// Starting at Closed means a first Closed message does not trigger the hook.
        /// </summary>
        private KeyboardStatus lastKeyboardStatus = KeyboardStatus.Closed;
        protected ModelBoundContentPage()
        {
            mCancellationTokenSources = new Dictionary<CancellationToken, CancellationTokenSource>();
            this.isFirstAppear = true;
            // An element that has not been laid out reports -1 here, which OnSizeAllocated treats
            // as "no real size yet".
            this.previousWidth = this.Width;
            this.previousHeight = this.Height;            
            
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected TViewModel ViewModel
        {
            get { return this.BindingContext as TViewModel; }
        }
        
        public new TViewModel BindingContext
        {
            get
            {
                return base.BindingContext as TViewModel;
            }
            set
            {
                base.BindingContext = value;
                if (this.BindingContext != null && this.BindingContext.Navigation==null)
                {
                    this.BindingContext.Navigation = this.Navigation;
                }
                this.OnPropertyChanged(ObjectExtensions.GetPropertyName<TViewModel>(() => this.BindingContext));
            }
        }

        /// <summary>
        /// Callers pass the token to their request and call DismissCancellationTokenForRequest when
        /// the request finishes.
        /// </summary>
        public CancellationToken AcquireCancellationTokenForRequest()
        {
            lock (lockObj)
            {
                var source = new CancellationTokenSource();
                mCancellationTokenSources.Add(source.Token, source);
                return source.Token;
            }
        }

        protected bool CancelTokensForRequests()
        {
            lock (lockObj){
                // Reports true whenever entries were pending, even if they were already cancelled.
                bool cancelled = this.mCancellationTokenSources.Count > 0;
                foreach (var source in this.mCancellationTokenSources)
                {
                    source.Value.Cancel();
                }
                this.mCancellationTokenSources.Clear();
                return cancelled;
            }
        }

        /// <summary>
        /// Removes the token without cancelling it, and ignores unknown tokens.
        /// </summary>
        public void DismissCancellationTokenForRequest(CancellationToken token)
        {
            lock (lockObj)
            {
                if (this.mCancellationTokenSources.ContainsKey(token))
                {
                    this.mCancellationTokenSources.Remove(token);
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // A back press with pending requests only cancels them and consumes the press. The
            // registry is then empty, so the next press navigates normally.
            if (this.CancelTokensForRequests()) return true;
            return base.OnBackButtonPressed();
        }

        protected bool IsRequestCancellationTokenCancelled(CancellationToken token)
        {
            lock (lockObj)
            {
                if (this.mCancellationTokenSources.ContainsKey(token))
                {
                    return this.mCancellationTokenSources[token].IsCancellationRequested;
                }
                // Unknown tokens, whether dismissed or cleared by a cancel-all, count as
                // cancelled.
                return true;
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
            // Paired with the unsubscribe in OnDisappearing, so messages arrive only while the
            // page is shown.
            MessagingCenter.Subscribe<Xamarin.Forms.Application, KeyboardStatus>(this, "MESSAGING_CENTER_KEYBOARD", KeyboardStatusChanged);
        }

        protected override void OnDisappearing()
        {
            Tracker.TrackEvent(new PageDisappearingEventTrace(this));
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<Xamarin.Forms.Application, KeyboardStatus>(this, "MESSAGING_CENTER_KEYBOARD");
        }

        protected virtual void OnFirstAppearing()
        {
            this.isFirstAppear = false;
        }

        protected virtual void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {            
        }

        private void KeyboardStatusChanged(Xamarin.Forms.Application app, KeyboardStatus keyboardStatus)
        {
            // Closed followed by Open fires the hook, while Open followed by Open does not.
            if (this.lastKeyboardStatus != keyboardStatus)
                this.OnKeyboardStatusChanged(keyboardStatus);
            this.lastKeyboardStatus = keyboardStatus;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);
                // The old width is saved before the fields are overwritten, so the orientation
                // check can compare against it.
                double previousW = this.previousWidth;
                // Example: at the first layout of 360x640, previousW is -1, so the size is stored
                // and the method returns. A later 640x360 changes the width and calls
                // OnOrientationChanging. A change in height alone updates the fields without
                // calling the hook. Exceptions, including those from the hook, are swallowed.
                if (object.Equals(this.previousWidth, width) && object.Equals(this.previousHeight, height))
                    return;
                this.previousWidth = width;
                this.previousHeight = height;
                //Nunca ha habido un evento interno de SizaAllocated que afecte al componente
                if (object.Equals(previousW, -1d))
                    return;
                //Si se ha modificado el width, es un cambio de Orientacion
                if (!object.Equals(width, previousW))
                    this.OnOrientationChanging();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Called after the new size has been stored, so Width and Height already show the new
        /// layout.
        /// </summary>
        protected virtual void OnOrientationChanging()
        {
        }
    }
}
