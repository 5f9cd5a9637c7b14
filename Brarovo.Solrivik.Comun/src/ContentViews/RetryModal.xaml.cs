using System.CodeDom.Compiler;
using System.Threading;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ContentViews
{
	/// <summary>
	/// Reintentar modal.
	/// 
	/// Vista de reintento sin conexión.
	/// </summary>
	public partial class RetryModal : RetryBase
	{
		/// <summary>
		/// Prepara el modal con los recursos necesarios
		/// </summary>
		public RetryModal()
		{
			InitializeComponent();

			// RetryButton is only set once InitializeComponent has run.
			RetryButton.Clicked += OnRetryClickedMethod;
		}

		/// <summary>
		/// Gets the current retry.
		/// </summary>
		/// <returns>The current retry.</returns>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <param name="layout">Layout.</param>
		protected override RetryBase GetCurrentRetry(Layout<View> layout, CancellationToken cancellationToken)
		{
			var retryModal = layout.FindByName<RetryModal>(nameof(RetryModal));
			// Visibility is queued to the main thread, so the modal may still be hidden when this
			// method returns.
			Device.BeginInvokeOnMainThread(() =>
			{
				if (retryModal != null)
				{
					retryModal.IsVisible = true;
				}
			});
			return (retryModal);
		}

		/// <summary>
		/// Discards the retry dialogs.
		/// </summary>
		public static void CloseRetryDialogs()
		{
			var layout = RetryBase.GetCurrentLayout();
			// A null layout or no element with this name leaves nothing to hide.
			var retryModal = layout?.FindByName<Layout<View>>(nameof(RetryModal));
			Device.BeginInvokeOnMainThread(() =>
			{
				if (retryModal != null)
				{
					retryModal.IsVisible = false;
				}
			});
		}
	}
}
