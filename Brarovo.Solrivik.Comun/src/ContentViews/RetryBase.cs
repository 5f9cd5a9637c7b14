/*
 * Base for a grid that starts hidden and is used as a retry prompt over the page currently on
 * screen, raising OnRetryClicked when a subclass forwards a click. OpenRetryDialog finds the
 * content layout of the topmost page and passes it to the subclass's GetCurrentRetry, which
 * decides how the prompt appears. CloseRetryPage hides the view and disposes any cancellation
 * registrations held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ContentViews
{
	public abstract class RetryBase : Grid
	{
		List<CancellationToken> cancellationTokens;
		List<CancellationTokenRegistration> cancelationTokenRegistrations;

		public event EventHandler OnRetryClicked;

		public RetryBase()
		{
			// Starts invisible; SetVisibility toggles it later.
			IsVisible = false;
		}

		public static RetryBase OpenRetryDialog(RetryBase retryBase, CancellationToken cancellationToken)
		{
			var layout = GetCurrentLayout();
			// Null here means the main page is not a ContentPage or NavigationPage, or its content
			// is not a Layout<View>, so no dialog is opened.
			if (layout == null)
				return null;

			return retryBase.GetCurrentRetry(layout, cancellationToken);
		}

		public static void CloseAllRetryDialogs()
		{
			ContentViews.RetryToast.CloseRetryDialogs();
			ContentViews.RetryModal.CloseRetryDialogs();
		}

		protected void CloseRetryPage()
		{
			SetVisibility(false);
			RemoveCancellationTokens();
		}

		protected void OnRetryClickedMethod(object sender, EventArgs e)
		{
			OnRetryClicked?.Invoke(sender, e);
		}

		void SetVisibility(bool isVisible)
		{
			// Marshalled to the main thread because CloseRetryPage can be reached from a
			// cancellation callback running on another thread.
			Device.BeginInvokeOnMainThread(() =>
			{
				IsVisible = isVisible;
			});
		}

		void RegisterCancellationTokens(CancellationToken cancellationToken)
		{
			cancelationTokenRegistrations.Add(cancellationToken.Register(() =>
			{
				if (cancellationToken.IsCancellationRequested)
				{
					CloseRetryPage();
				}
			}));
		}

		void AddCancellationToken(CancellationToken cancellationToken)
		{
			if (cancellationTokens == null)
			{
				cancellationTokens = new List<CancellationToken>();
			}
			if (cancelationTokenRegistrations == null)
			{
				cancelationTokenRegistrations = new List<CancellationTokenRegistration>();
			}

			cancellationTokens.Add(cancellationToken);
			RegisterCancellationTokens(cancellationToken);
		}

		void RemoveCancellationTokens()
		{
			if (cancelationTokenRegistrations != null)
			{
				foreach (var registration in cancelationTokenRegistrations)
				{
					registration.Dispose();
				}
			}

			cancelationTokenRegistrations = null;
			cancellationTokens = null;
		}

		protected static Layout<View> GetCurrentLayout()
		{
			return ExtractCurrentLayout(Application.Current.MainPage);
		}

		static Layout<View> ExtractCurrentLayout(Page page)
		{
			if (page is ContentPage contentPage)
			{
				// A modal on top wins: the last ModalStack entry is the topmost page; if it is not
				// a ContentPage, this page's own content is used instead.
				if (contentPage.Navigation.ModalStack != null && contentPage.Navigation.ModalStack.Any())
				{
					if (contentPage.Navigation.ModalStack.LastOrDefault() is ContentPage modalContentPage)
					{
						return modalContentPage.Content as Layout<View>;
					}
				}

				return contentPage.Content as Layout<View>;
			}

			if (page is NavigationPage navigationPage)
			{
				if (navigationPage.Navigation.ModalStack != null && navigationPage.Navigation.ModalStack.Any())
				{
					if (navigationPage.Navigation.ModalStack.LastOrDefault() is ContentPage modalContentPage)
					{
						return modalContentPage.Content as Layout<View>;
					}
				}

				// Only the navigation page's current page is considered; any other page type falls
				// through to null.
				if (navigationPage.CurrentPage is ContentPage currentContentPage)
				{
					return currentContentPage.Content as Layout<View>;
				}
			}

			return null;
		}

		public static RetryBase CreateFromServiceConfiguration(Services.ServiceConfiguration serviceConfiguration)
		{
			// RetryToast false selects the modal form; true selects the toast form.
			if (serviceConfiguration.RetryToast == false)
			{
				return new RetryModal();
			}

			return new RetryToast();
		}

		/// <summary>
		/// Implemented by subclasses to place the prompt in the given layout; its return value is
		/// what OpenRetryDialog returns.
		/// </summary>
		protected abstract RetryBase GetCurrentRetry(Layout<View> layout, CancellationToken cancellationToken);
	}
}
