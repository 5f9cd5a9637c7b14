/*
 * Drives the fashion news page's appearance lifecycle. Each time it appears, it restores the
 * header's horizontal scroll and marks fashion as the current site. It also tracks the page and
 * reloads its data, except when OnFirstAppearing has set the flag since the last OnAppearing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class FashionNewsPage : FashionNewsPageXaml
  {
    bool isFirstAppearing;

    public FashionNewsPage()
    {
      InitializeComponent();
    }

    protected override void OnFirstAppearing()
    {
      base.OnFirstAppearing();
      isFirstAppearing = true;
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();

      // Scrolls the header back to the offset stored on its header item.
      if (this.BindingContext?.HeaderItem != null) FashionHeaderView.ScrollTo(this.BindingContext.HeaderItem.CurrentScrollX);

      SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.FashionValue;

      // Data is reloaded only on appearances that OnFirstAppearing did not flag.
      if (!this.isFirstAppearing)
      {
        this.BindingContext.TrackPage();
        // The load is started without being awaited, so OnAppearing returns before it finishes.
        this.BindingContext.InitializePageAsync().ConfigureAwait(false);
      }

      // The flag is cleared here so that later appearances track and reload.
      isFirstAppearing = false;
    }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();
      FlowListView.OnDisappearing();
    }
  }
}
