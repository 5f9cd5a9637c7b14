/*
 * Adds analytics page tracking and menu-item linkage to pages bound to a view model. On first
 * appearance it picks a tracking path and title from the page's concrete type. An assigned menu
 * item with a URL then overrides that choice, and its URL is copied into IFriendlyUrl view models.
 * Every appearance sends the stored page view on a background task, after reselecting the menu
 * item when one is set.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service.Model;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Pages
{
  public class ModelBoundContentPage<TViewModel> : Comun.Pages.ModelBoundContentPage<TViewModel>, IMenuTracker where TViewModel : BaseViewModel
  {
    private PageTrack pageTrack;

    public InetMenuItem MenuItem { get; set; }

    protected override void OnFirstAppearing()
    {
      base.OnFirstAppearing();

      if (this is HomePage)
      {
        pageTrack = new PageTrack(
            "/",
            "Home");
      }

      if (this is MaintenancePage)
      {
        string pageMaintenance = ConfigurationFacade.Configuration.GoogleAnalytics["pageMaintenance"].ToString();
        pageTrack = new PageTrack(
            pageMaintenance,
            "Maintenance");
      }

      if (this is NotificationsListPage)
      {
        pageTrack = new PageTrack(
            "/notifications",
            "Notifications");
      }

      // This check runs after the type tests, so a menu item with a URL replaces any page-type
      // tracking.
      if (MenuItem != null && MenuItem.Url != null)
      {
        pageTrack = new PageTrack(
            MenuItem.Url,
            MenuItem.Name);
      }

      if (BindingContext is IFriendlyUrl ifu && MenuItem != null)
      {
        ifu.FriendlyUrl = MenuItem.Url;
      }
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();

      if (MenuItem != null)
      {
        RootPage.Instance(null).MarkLastMenuItemAsSelected();
      }

      TrackGoogleAnalyticsPageView();
    }

    public void SetMenuItem(InetMenuItem menuItem)
    {
      this.MenuItem = menuItem;
    }

    public InetMenuItem GetMenuItem()
    {
      // Fictitious menu items are returned as null, so callers treat them as absent.
      return this.MenuItem == null || this.MenuItem.IsFictitious ? null : this.MenuItem;
    }

    public void TrackGoogleAnalyticsPageView()
    {
      // Pages that match no type test and have no menu URL keep a null track and send nothing.
      if (this.pageTrack != null)
      {
        // Send Google Analytics Page View
        Task.Run(() =>
                {
                  GoogleAnalyticsService.SetAnalyticsPageView(this.pageTrack);
                });
      }
    }
  }
}
