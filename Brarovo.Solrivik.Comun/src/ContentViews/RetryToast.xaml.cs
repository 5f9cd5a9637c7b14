/*
 * Shows and hides a retry toast found by the name "RetryToast" in a layout, and lets a tap on its
 * label trigger the inherited retry handler. Visibility changes are queued to the main thread.
 */
using System.Threading;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Controls;
using FFImageLoading.Forms;

namespace Brarovo.Solrivik.Comun.ContentViews
{
  public partial class RetryToast : RetryBase
  {
    public RetryToast()
    {
      InitializeComponent();

      // A single tap calls OnRetryClickedMethod with this toast as sender and null arguments.
      RetryLabel.GestureRecognizers.Add(new TapGestureRecognizer
      {
        NumberOfTapsRequired = 1,
        Command = new Command(() => { OnRetryClickedMethod(this, null); })
      });
    }

    protected override RetryBase GetCurrentRetry(Layout<View> layout, CancellationToken cancellationToken)
    {
      RetryToast retryToast = layout.FindByName<RetryToast>("RetryToast");
      // The toast is returned before the queued call makes it visible; a failed lookup returns
      // null.
      Device.BeginInvokeOnMainThread(() =>
      {
        if (retryToast != null)
        {
          retryToast.IsVisible = true;
        }
      });
      
      return retryToast;
    }

    public static void CloseRetryDialogs()
    {
      var currentLayout = RetryBase.GetCurrentLayout();
      // With no current layout or no match, nothing is hidden.
      var retryToast = currentLayout != null ? currentLayout.FindByName<Layout<View>>("RetryToast") : null;
      Device.BeginInvokeOnMainThread(() =>
      {
        if (retryToast != null)
        {
          retryToast.IsVisible = false;
        }
      });
    }
  }
}
