/*
 * Holds the shortcut items shown on one home page, plus a pagination state that records whether
 * another page may follow. Add appends wrapped shortcuts from a newly fetched page. Update instead
 * reuses the existing HomeShortcutItem instances and reloads them in place from a new page.
 */
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.ObjectModel;
using System.Linq;

namespace Brarovo.Solrivik.Model
{
    public class HomeShortcutsPageItem
    {
        public Pagination Pagination { get; } = Pagination.CreatePaginationLocked();

        public ObservableCollection<HomeShortcutItem> HomeShortcutsItem { get; } = new ObservableCollection<HomeShortcutItem>();

        public HomeShortcutsPageItem(Service.Model.HomeShortcutsPage homeShortcutPage, int pageSize)
        {
            Add(homeShortcutPage, pageSize);
        }

        /// <summary>
        /// Adds the specified homeShortcutsPage.
        /// </summary>
        /// <param name="homeShortcutsPage">The homeShortcutsPage.</param>
        /// <param name="pageSize">Size of the page.</param>
        public void Add(Service.Model.HomeShortcutsPage homeShortcutsPage, int pageSize)
        {
            // A null or empty page marks the end of the list.
            if (homeShortcutsPage == null || homeShortcutsPage.HomeShortcuts.IsNullOrEmpty())
            {
                Pagination.HasMoreItems = false;
                return;
            }

            foreach (var homeShortcutItem in homeShortcutsPage.HomeShortcuts.Where(s => s?.Content != null).Select(s => new HomeShortcutItem(s)).ToList())
                HomeShortcutsItem.Add(homeShortcutItem);

            // More items are expected only when the page came back full, and the count is taken
            // before filtering. For example, with pageSize 10 and ten shortcuts of which two lack
            // Content, eight items are added yet HasMoreItems is true.
            Pagination.HasMoreItems = homeShortcutsPage.HomeShortcuts.Count == pageSize;
        }

        /// <summary>
        /// Updates the specified homeShortcutsPage.
        /// </summary>
        /// <param name="homeShortcutsPage">The homeShortcutsPage.</param>
        /// <param name="pageSize">Size of the page.</param>
        public void Update(Service.Model.HomeShortcutsPage homeShortcutsPage, int pageSize)
        {
            // An empty page leaves both the items and HasMoreItems unchanged.
            if (homeShortcutsPage?.HomeShortcuts == null || homeShortcutsPage.HomeShortcuts.IsNullOrEmpty())
            {
                return;
            }

            Brarovo.Solrivik.Comun.Utils.ListExtensions.SetSize(HomeShortcutsItem, homeShortcutsPage.HomeShortcuts.Count);

            // HomeShortcutsItem must hold at least as many elements as the page after SetSize,
            // because ElementAt throws past the end. A null shortcut makes Reload return, leaving
            // that slot as it was.
            for (var i = 0; i < homeShortcutsPage.HomeShortcuts.Count(); i++)
            {
                var homeShortcut = homeShortcutsPage.HomeShortcuts[i];
                HomeShortcutsItem.ElementAt(i).Reload(homeShortcut);
            }
            
            Pagination.HasMoreItems = homeShortcutsPage.HomeShortcuts.Count == pageSize;
        }
    }
}
