/*
 * Drives the boards list: a category filter, search text, paged results and navigation to a detail
 * page chosen by each item's type. SearchBoardsAsync builds a new BoardsRequest from
 * SelectedCategory and searchFilter, cancels the previous search's token and replaces
 * BoardsDataPageItem. LoadMoreBoardsAsync then advances that same request's page and appends the
 * results. Detail view models inherit this screen's Title and FriendlyUrl.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
  public class BoardsViewModel : BaseViewModel, Comun.ViewModels.IFriendlyUrl, IDisposable
  {
    #region Properties
    private IBoardsService boardsService = DependencyService.Get<IBoardsService>();
    private BoardsRequest boardsRequest;
    /// <summary>
    /// Replaced on each search after the previous one is cancelled; Dispose disposes only the
    /// current source.
    /// </summary>
    private CancellationTokenSource cts;
    private bool isRefreshing;
    /// <summary>
    /// Starts empty, so the first search is sent with an empty filter.
    /// </summary>
    private string searchFilter = string.Empty;

    private BoardsDataPageItem boardsDataPageItem;
    private ObservableCollection<CategoryItem> categoryItems;
    private CategoryItem selectedCategory;

    public string FriendlyUrl { get; set; }

    public bool IsRefreshing { get => isRefreshing; set => SetProperty(ref isRefreshing, value); }

    public string SearchFilter { get => searchFilter; set => SetProperty(ref searchFilter, value); }

    public BoardsDataPageItem BoardsDataPageItem { get => boardsDataPageItem; set => SetProperty(ref boardsDataPageItem, value); }

    public ObservableCollection<CategoryItem> CategoryItems { get => categoryItems; set => SetProperty(ref categoryItems, value); }

    public CategoryItem SelectedCategory { get => selectedCategory; set => SetProperty(ref selectedCategory, value); }

    #endregion
    #region Commands

    public ICommand RefreshDataCommand { get; }

    public ICommand GoToBoardsCommand { get; }

    public ICommand SelectedCategoryCommand { get; }

    public ICommand LoadMoreBoardsCommand { get; }

    #endregion

    public BoardsViewModel() : base(null)
    {
      #region Commands

      RefreshDataCommand = new Command(RefreshDataCommandHandler);
      GoToBoardsCommand = new Command<BoardsItem>(GoToBoardsCommandHandler);
      SelectedCategoryCommand = new Command<CategoryItem>(SelectedCategoryCommandHandler);
      LoadMoreBoardsCommand = new Command(LoadMoreBoardsCommandHandler);
      #endregion
    }

    public Task InitializeAsync()
    {
      // LoadCategoriesAsync runs synchronously up to its first await, so selectedCategory is
      // already set to the "all" entry (empty CategoryId) before SearchBoardsAsync reads it.
      return Task.WhenAll(LoadCategoriesAsync(), SearchBoardsAsync());
    }

    async Task LoadCategoriesAsync()
    {
      try
      {
        CategoryItems = new ObservableCollection<CategoryItem>()
        {
          new CategoryItem(string.Empty, TextResources.all, true)
        };

        // Writes the backing field directly, so no property-change notification is raised.
        selectedCategory = CategoryItems.FirstOrDefault();

        var request = new BoardsCategoriesRequest();
        var response = await boardsService.GetBoardsCategoriesAsync(request);
        // A null response throws here; the exception is logged and the list keeps only the "all"
        // entry.
        foreach (var item in response)
        {
          CategoryItems.Add(new CategoryItem(item, true));
        }
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    public async Task SearchBoardsAsync()
    {
      try
      {
        // Cancels the token passed to any earlier search still in progress.
        cts?.Cancel();
        cts = new CancellationTokenSource();
        var categorySelectedId = SelectedCategory?.CategoryId ?? string.Empty;
        boardsRequest = new BoardsRequest(categorySelectedId, searchFilter);
        var artContPage = await boardsService.GetBoardsPageAsync(boardsRequest, false, cts.Token);
        BoardsDataPageItem = new BoardsDataPageItem(artContPage, boardsRequest.Count);
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    private async Task LoadMoreBoardsAsync()
    {
      try
      {
        // HasMoreItems gates paging. The page is advanced before the fetch, and this call is made
        // without a cancellation token.
        if (BoardsDataPageItem != null && BoardsDataPageItem.HasMoreItems)
        {
          boardsRequest.IncrementPage();
          BoardsDataPageItem.Add(await boardsService.GetBoardsPageAsync(boardsRequest, false), boardsRequest.Count);
        }
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    private async Task ReloadList()
    {
      IsRefreshing = true;
      await SearchBoardsAsync();
      IsRefreshing = false;
    }

    private async Task NavigateToBoardArticleAsync(BoardsArticleItem boardsArticleItem)
    {
      try
      {
        await Navigation.PushAsync(new BoardArticlePage
        {
          BindingContext = new BoardArticleViewModel(boardsArticleItem)
          {
            Title = Title,
            FriendlyUrl = this.FriendlyUrl
          }
        });
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    private async Task NavigateToBoardEventAsync(BoardsEventItem boardsEventItem)
    {
      try
      {
        await Navigation.PushAsync(new BoardEventPage
        {
          BindingContext = new BoardEventViewModel(boardsEventItem)
          {
            Title = Title,
            FriendlyUrl = this.FriendlyUrl
          }
        });
      }
      catch (Exception e)
      {
        log.WriteLine(e);
      }
    }

    public void Dispose()
    {
      cts?.Dispose();
    }

    #region Command handlers

    private void RefreshDataCommandHandler()
    {
      ReloadList().ConfigureAwait(false);
    }

    /// <summary>
    /// Dispatches by runtime type: articles open BoardArticlePage, events open BoardEventPage, and
    /// any other BoardsItem is ignored.
    /// </summary>
    private void GoToBoardsCommandHandler(BoardsItem boardsItem)
    {
      if (boardsItem is BoardsArticleItem boardsArticleItem)
      {
        NavigateToBoardArticleAsync(boardsArticleItem).ConfigureAwait(false);
        return;
      }

      if (boardsItem is BoardsEventItem boardsEventItem)
      {
        NavigateToBoardEventAsync(boardsEventItem).ConfigureAwait(false);
      }
    }

    private void SelectedCategoryCommandHandler(CategoryItem item)
    {
      // The search reads SelectedCategory, not the item argument, so the property must already
      // hold the chosen category.
      SearchBoardsAsync().ConfigureAwait(false);
    }

    void LoadMoreBoardsCommandHandler()
    {
      LoadMoreBoardsAsync().ConfigureAwait(false);
    }

    #endregion
  }
}
