/*
 * Builds the slide-out menu for the board section and turns taps and search input into navigation
 * on the root page passed to the constructor. The constructor creates the view model that holds
 * that root. On first appearance the tap handler is attached and categories are fetched without
 * awaiting, after which the menu list is built. Every rebuild replaces the list wholesale, so the
 * fetched categories are kept in a field and added again each time. The search handler is attached
 * on each appearance and detached on disappearance.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = Brarovo.Solrivik.Tablon.Model.MenuItem;

namespace Brarovo.Solrivik.Tablon.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TBMenuPage : TBMenuRootPageXaml
{
    /// <summary>
    /// Holds the categories from the last fetch; stays empty until that fetch completes.
    /// </summary>
    private ObservableCollection<MenuItem> categoriesMenuList = new ObservableCollection<MenuItem>();
    /// <summary>
    /// Flips on each tap of the board entry; when true, three sub-entries follow it and its
    /// disclosure icon is ic_down.png instead of ic_right.png.
    /// </summary>
    private Boolean boardItemExpanded;

    public TBMenuPage(TBRootPage root) 
		: base()
	{
        InitializeComponent();

        NavigationPage.SetHasNavigationBar(this, false);

        BindingContext = new TBMenuViewModel()
        {
            Title=TextResources.inet_title,
            Subtitle = TextResources.inet_title,
            Icon = "slideout.png",
            Root = root
        };
    }
    protected override void OnFirstAppearing()
    {
        base.OnFirstAppearing();
        // Unlike the search handler, this subscription is never removed.
        FlowListView.FlowItemTapped += async (sender, e) => await OnSelection(sender, e);
        // Not awaited, so this class assigns no menu list until the categories arrive.
        GetCategoriesMenuAsync().ConfigureAwait(false);
    }
	protected override void OnAppearing()
	{
		base.OnAppearing();
		TablonSearchEntry.Completed += OnSearchAdvertisementPage;
	}
	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		TablonSearchEntry.Completed -= OnSearchAdvertisementPage;
	}
	private async Task GetCategoriesMenuAsync()
	{
		categoriesMenuList = await BindingContext.GetCategoriesMenuAsync();
		InitFirstBlockMenu();
	}
	public void InitFirstBlockMenu()
	{
		// A new collection replaces the old one. Entries are added in order: home, newsletter,
		// board, the optional board sub-entries, info, the categories, contact and terms.
		BindingContext.MenuList = new ObservableCollection<MenuItem>();
		BindingContext.MenuList.Add(new MenuItem() { Title = TextResources.generic_home.ToUpperCase(), Icon = "ic_attachment.png", HasIcon = true, Route = "tbhome", HasSeparator = false });
		BindingContext.MenuList.Add(new MenuItem() { Title = TextResources.tda_menu_newsletter.ToUpperCase(), Icon = "ic_newsletter.png", HasIcon = true, Route = "tbnewsletter", HasSeparator = false });
		BindingContext.MenuList.Add(new MenuItem() { Title = TextResources.tda_menu_your_board.ToUpperCase(), Icon = "ic_user.png", HasIcon = true, Disclosure = (boardItemExpanded ? "ic_down.png" : "ic_right.png"), HasDisclosure = true, Route = "tbuseradvertisements", HasSeparator = false });

		if (boardItemExpanded)
		{
			BindingContext.MenuList.Add(new MenuItem() { Title = TextResources.tda_menu_publish_ad.ToUpperCase(), HasIcon = true, Route = "tbuseradvertisements_publish", HasSeparator = false });
			BindingContext.MenuList.Add(new MenuItem() { Title = TextResources.tda_menu_your_ads.ToUpperCase(), HasIcon = true, Route = "tbuseradvertisements_edit", HasSeparator = false });
			BindingContext.MenuList.Add(new MenuItem() { Title = TextResources.tda_menu_favorites.ToUpperCase(), HasIcon = true, Route = "tbuseradvertisements_favs", HasSeparator = false });
		}

		BindingContext.MenuList.Add(new MenuItem() { Title = TextResources.tda_menu_info.ToUpperCase(), Icon = "ic_info_sign.png", HasIcon = true, Route = "tbinfo", HasSeparator = false });
		foreach (MenuItem item in categoriesMenuList)
		{
			BindingContext.MenuList.Add(item);
		}
		// Contact and terms keep their original casing, and contact is the only entry with
		// HasSeparator set.
		BindingContext.MenuList.Add(new MenuItem() { Title = TextResources.tda_menu_contact, Route = "tbcontact", HasSeparator = true });
		BindingContext.MenuList.Add(new MenuItem() { Title = TextResources.generic_menu_conditions, Route = "tbterms", HasSeparator = false });
	}
	async Task<Boolean> OnSelection(object sender, ItemTappedEventArgs e)
	{
		MenuItem item = e.Item as MenuItem;
		if ( item != null)
		{
			// The board entry does not navigate; it only toggles. For example, a collapsed menu
			// gains three rows after one tap and loses them after the next.
			if (item.Route.Equals("tbuseradvertisements"))
			{
				boardItemExpanded = !boardItemExpanded;
				InitFirstBlockMenu();
			}
			else {
				await BindingContext.Root.NavigateAsync(item.Route, item.Parameters);
			}

            // Clears the selection once the tap has been handled.
            if (sender is ListView view) view.SelectedItem = null;
		}
		return true;
	}
	private void OnSearchAdvertisementPage(object sender, EventArgs e)
	{
		// Not awaited; the synchronous event handler returns before navigation finishes.
		OnSearchAdvertisementPageAsync().ConfigureAwait(false);
	}

	private async Task OnSearchAdvertisementPageAsync() 
	{ 
		// Blank or whitespace-only text does nothing, and the entry is cleared only after
		// navigation has been awaited.
		if (!string.IsNullOrWhiteSpace(TablonSearchEntry.Text)) 
		{
			 await BindingContext.Root.NavigateAsync("tbSearchAdvertisements", new string[]{ TablonSearchEntry.Text }); 
			TablonSearchEntry.Text = string.Empty; 
		} 
	}
}
