/*
 * Shows one shared loading popup for any number of overlapping requests by keeping a count. Only
 * the first show pushes the page, and only the dismiss that brings the count to zero removes it.
 * For example, two shows push once and set the count to 2; the first dismiss leaves 1 and keeps
 * the page, and the second removes it. Each page change runs on the main thread, and the caller's
 * task finishes only after that change has run. Errors are swallowed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Pages.Loading;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Comun.Services
{
    public class LoadingPopupService : ILoadingPopupService
    {
        private static readonly object countPopupObj = new object();

        private LoadingPopupPage loadingPopupPage;
        private int countPopup;

        public LoadingPopupPage LoadingPopupPage
        {
            get
            {
                if (loadingPopupPage == null)
                {
                    // One page instance is created lazily and reused, so a later dismiss can find
                    // the same page on the popup stack.
                    loadingPopupPage = new LoadingPopupPage();
                }

                return loadingPopupPage;
            }
        }
        
		public async Task ShowIndicatorAsync()
		{
			try
            {
                lock (countPopupObj)
                {
                    countPopup++;
                }
                
				// Any show after the first only adds to the count, because the page is already up.
				if (countPopup > 1)
				{
					return;
				}

                // The event is set in finally, so the background wait ends even if the push
                // throws.
                var waiter = new ManualResetEventSlim(false);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await PopupNavigation.Instance.PushAsync(LoadingPopupPage, false);
                    }
                    finally
                    {
                        waiter.Set();
                    }
                });

                await Task.Run(() =>
                {
                    waiter.Wait();
                });
            }
            catch (Exception)
            {
            }
        }

        public async Task DismissIndicatorAsync()
        {
            try
            {
                lock (countPopupObj)
                {
                    // The count never drops below zero, so extra dismisses leave it at zero.
                    if (countPopup > 0)
                    {
                        countPopup--;
                    }
                }
                
                if (countPopup > 0)
                {
                    return;
                }

                var waiter = new ManualResetEventSlim(false);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Removes the page only if it is on the stack, so a dismiss without a
                        // matching show does nothing.
                        if (PopupNavigation.Instance.PopupStack.Contains(LoadingPopupPage))
                        {
                            await PopupNavigation.Instance.RemovePageAsync(LoadingPopupPage, false);
                        }
                    }
                    finally
                    {
                        waiter.Set();
                    }
                });

                await Task.Run(() =>
                {
                    waiter.Wait();
                });
            }
            catch (Exception)
            {
            }
        }

        public Task CloseIndicatorAsync()
        {
            // Resets the count so the following dismiss removes the page whatever number of shows
            // came before.
            lock (countPopupObj)
            {
                countPopup = 0;
            }

            return DismissIndicatorAsync();
        }

    }
}
