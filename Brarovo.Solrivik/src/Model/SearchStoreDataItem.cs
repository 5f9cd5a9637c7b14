/*
 * Holds one paged search result of store data and lets later pages be appended. The constructor
 * copies the paging counters and wraps the first page's entries as StoreDataItem objects, and
 * AddMoreStoreData appends further pages to the same collection.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model {

  public class SearchStoreDataItem : ObservableObject {

    #region Properties

    private int total;
    public int Total {
      get { return this.total; }

      set { SetProperty(ref total, value); }
    }

    private int delta;
    public int Delta {
      get { return this.delta; }

      set { SetProperty(ref delta, value); }
    }

    private int currentPage;
    public int CurrentPage {
      get { return currentPage; }

      set { SetProperty(ref currentPage, value); }
    }

    private RangeEnabledObservableCollection<StoreDataItem> storeDataItems;
    public RangeEnabledObservableCollection<StoreDataItem> StoreDataItems {
      get { return storeDataItems; }

      set { SetProperty(ref storeDataItems, value); }
    }

    /// <summary>
    /// Compares Total with how many items are loaded, not with CurrentPage: Total 25 with 20 loaded
    /// gives 5, so false, while with 25 loaded it is true; a null collection counts as 0, so Total
    /// 0 is already the last page.
    /// </summary>
    public bool IsLastPage {
      get {
        return Total - (storeDataItems?.Count ?? 0) <= 0;
      }
    }

    #endregion

    #region Constructors

    public SearchStoreDataItem(SearchStoreData searchStoreData) {
      if (searchStoreData == null) {
        return;
      }
      CurrentPage = searchStoreData.CurrentPage;
      Delta = searchStoreData.Delta;
      Total = searchStoreData.Total;
      StoreDataItems = new RangeEnabledObservableCollection<StoreDataItem>();
      if (searchStoreData.StoreData != null) {
        StoreDataItems.AddRange(searchStoreData.StoreData.Select((s) => new StoreDataItem(s)));
      }
    }

    /// <summary>
    /// Only the item list grows; CurrentPage, Delta and Total keep the values the constructor set.
    /// A null page or null StoreData is ignored, and the collection is created here if the
    /// constructor received null.
    /// </summary>
    public void AddMoreStoreData(SearchStoreData searchStoreData) {
      if (searchStoreData?.StoreData == null) {
        return;
      }
      if (StoreDataItems == null) {
        StoreDataItems = new RangeEnabledObservableCollection<StoreDataItem>();
      }
      StoreDataItems.AddRange(searchStoreData.StoreData.Select((s) => new StoreDataItem(s)));
    }
    #endregion
  }
}
