/*
 * Holds the home cards shown for a paged feed and tracks whether another page may exist. The
 * constructor adds the first page, Add appends later pages, and Update rewrites the existing items
 * in place from a fresh page. Both infer more pages when the page returned exactly pageSize cards.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model.Home
{
    public class HomeCardsPageItem : ObservableObject
    {
        public Pagination Pagination { get; } = Pagination.CreatePaginationLocked();

        public ObservableCollection<HomeCardItem> HomeCardItems { get; } = new ObservableCollection<HomeCardItem>();

        public HomeCardsPageItem(HomeCardsPage homeCardsPage, int pageSize)
        {
            Add(homeCardsPage, pageSize);
        }

        public void Add(HomeCardsPage homeCardsPage, int pageSize)
        {
            // An empty or null page ends paging.
            if (homeCardsPage == null || homeCardsPage.Cards.IsNullOrEmpty())
            {
                Pagination.HasMoreItems = false;
                return;
            }
            
            // Cards with null Content are skipped, but the HasMoreItems check counts the
            // unfiltered list, so a full page still signals more.
            foreach (HomeCardItem homeCardItem in homeCardsPage.Cards
                .Where(f => f?.Content != null)
                .Select(f => new HomeCardItem(f)))
            {
                HomeCardItems.Add(homeCardItem);    
            }
            
            // With pageSize 20, a page of 20 cards gives true and a page of 13 gives false.
            Pagination.HasMoreItems = homeCardsPage.Cards.Count == pageSize;
        }
        
        public void Update(HomeCardsPage homeCardsPage, int pageSize)
        {
            // Unlike Add, an empty or null page leaves the items and HasMoreItems unchanged.
            if (homeCardsPage?.Cards == null || homeCardsPage.Cards.IsNullOrEmpty()) return;
            
            HomeCardItems.SetSize(homeCardsPage.Cards.Count);
            for (int i = 0; i < homeCardsPage.Cards.Count; i++)
            {
                HomeCard homeCard = homeCardsPage.Cards[i];
                // Each item is reloaded from the card at the same index. Cards are not filtered
                // here, and a null card leaves its item as it was through Reload's null check.
                HomeCardItems.ElementAt(i).Reload(homeCard);
            }
            
            Pagination.HasMoreItems = homeCardsPage.Cards.Count == pageSize;
        }

    }
}
