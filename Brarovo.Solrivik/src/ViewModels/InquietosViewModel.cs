/*
 * Loads and shows a paged list of items from a service obtained through the Xamarin
 * DependencyService, using a request object built from a structure id read from configuration. A
 * full load clears the current items, resets the request and replaces InquietosDataPageItem with a
 * new wrapper around the response. Load-more advances the request's page and appends the response
 * to the existing wrapper. Refresh sets invalidateCache before reloading, and nothing here sets it
 * back, so later loads and page fetches also pass true. Tapping an item pushes a detail page
 * carrying this view model's Title and FriendlyUrl.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading.Tasks;

using Xamarin.Forms;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.ViewModels
{
    public class InquietosViewModel : BaseViewModel, IFriendlyUrl
    {
        private InquietosListRequest inquietosListRequest;
        readonly IInquietosService inquietosService = DependencyService.Get<IInquietosService>();
        private bool isResfreshing;
        private InquietosDataPageItem inquietosDataPageItem;
        private bool isHeaderVisible;
        private bool invalidateCache;
        /// <summary>
        /// Filled in the constructor and read again at the start of every full load.
        /// </summary>
        private string inquietosStructureId;
        public bool IsRefreshing
        {
            get
            {
                return isResfreshing;
            }
            set
            {
                SetProperty(ref isResfreshing, value);
            }
        }
        public InquietosDataPageItem InquietosDataPageItem{ 
            get 
            { 
                return inquietosDataPageItem; 
            } 
            set 
            {
                SetProperty(ref inquietosDataPageItem, value);
            } 
        }
        public bool IsHeaderVisible {
            get => isHeaderVisible;
            set => SetProperty(ref isHeaderVisible, value);
        }

        public string FriendlyUrl { get; set; }
        public ICommand RefreshCommand { get; private set; }
		public ICommand ItemTappedCommand { get; private set; }
		public ICommand LoadMoreDataCommand { get; set; }
		public InquietosViewModel():base(null)
        {
			RefreshCommand = new Command(RefreshCommandHandler);
			ItemTappedCommand = new Command<InquietosDetailItem>(ItemTapped);
			LoadMoreDataCommand = new Command(LoadMoreDataCommandHandler);
			SetStructureId();
			inquietosListRequest = new InquietosListRequest(inquietosStructureId);
			// The header is hidden only when LocalizeUtils reports Portugal Portuguese.
			IsHeaderVisible = !LocalizeUtils.IsPortugalPortuguseLanguage();
		}

        private void SetStructureId() 
		{
			// The cast fails if Configuration.Inquietos is not a Dictionary<string, object>, and
			// the lookup fails if the "structureId" key is missing; in the constructor that
			// exception reaches the code creating the view model.
			inquietosStructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.Inquietos)["structureId"].ToString();
		}

		public async Task GetInquietosListAsync()
		{
			SetStructureId();
			// On the first load no page item exists yet, so the clear is skipped.
			if (InquietosDataPageItem?.InquietosDetailItems != null)
			{
				InquietosDataPageItem.InquietosDetailItems.Clear();
			}
			inquietosListRequest.Reset();

			// Exceptions from the service are not caught here; RefreshAsync catches and logs them.
			ArticleContentPage inquietosListResponse = await this.inquietosService.GetInquietosListAsync(inquietosListRequest, invalidateCache);
			InquietosDataPageItem = new InquietosDataPageItem(inquietosListResponse);
		}

		async Task LoadMoreDataAsync()
		{
			try
			{
				// Nothing is fetched before a first load has produced a page item, or once it
				// reports no more items.
				if (InquietosDataPageItem != null && InquietosDataPageItem.HasMoreItems)
				{
					// The page number advances before the call; an empty response still moves it
					// on, a failed one moves it back.
					inquietosListRequest.IncrementPage();
					ArticleContentPage inquietosResponse = await this.inquietosService.GetInquietosListAsync(inquietosListRequest, invalidateCache);
					if (inquietosResponse != null)
					{
						InquietosDataPageItem.Add(inquietosResponse);
					}
					else
					{
						inquietosListRequest.DecrementPage();
					}
				}
			}
			catch (Exception ex)
			{
				log.WriteLine(ex);
			}
		}

		async Task RefreshAsync()
		{
			IsRefreshing = true;
			invalidateCache = true;
			try
			{
				await GetInquietosListAsync();
			}
			catch (Exception ex)
			{
				log.WriteLine(ex);
			}
			finally
			{
				// Runs even if the load throws, so IsRefreshing is always cleared.
				IsRefreshing = false;
			}
		}

		void ItemTapped(InquietosDetailItem inquietoDetailItem)
        {
			// PushAsync is not awaited, so navigation finishes after this method returns.
			Navigation.PushAsync(new InquietosDetailPage() { BindingContext = new InquietosDetailViewModel(inquietoDetailItem){ Title = Title, FriendlyUrl = FriendlyUrl } }).ConfigureAwait(false);
		}

		void LoadMoreDataCommandHandler()
		{
			// The returned task is dropped, because LoadMoreDataAsync catches and logs its own
			// exceptions.
			LoadMoreDataAsync().ConfigureAwait(false);
		}

		void RefreshCommandHandler()
		{
			// The task is dropped, because RefreshAsync logs failures and clears IsRefreshing
			// itself.
			RefreshAsync().ConfigureAwait(false);
		}
	}
}
