/*
 * A view model for an explore screen that shows a page of projects and a page of observations,
 * with the observations filtered by a chosen category and subcategory. More pages are added on
 * demand. On first initialization it waits for the root page's global categories. It then builds
 * the category strip with a filter entry and a view-all entry at the front, and selects view-all.
 * Refresh, category and subcategory changes, and the refresh callback given to the observation
 * detail page all go through the public InitializePageAsync. That method cancels the previous load
 * so that a slower, older load does not overwrite newer results. Load-more handlers page through
 * the request objects kept in fields, so they rely on a fresh load having run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
	public class BCExploreViewModel: BCBaseViewModel
	{

		#region Properties

		/// <summary>
		/// Request of the latest project load; GetProjectsTask(false) advances its page, so it must
		/// have been created by a call with newRequest true first.
		/// </summary>
		BCProjectsRequest projectsRequest;
		/// <summary>
		/// Request of the latest observation load, reused by paging and read for its Count when
		/// building page items.
		/// </summary>
		ObservationsRequest observationsRequest;

		readonly IObservationServiceQL observationService = DependencyService.Get<IObservationServiceQL>();
		readonly IBCExploreService exploreService = DependencyService.Get<IBCExploreService>();
		readonly IBCProjectService bcProjectService = DependencyService.Get<IBCProjectService>();

		ObservableCollection<BCProjectItem> projectList;
		bool projectViewsVisible;

		/// <summary>
		/// Copy of the global categories without the filter and view-all entries; used to tell real
		/// categories apart from those two entries and to look up subcategory colors.
		/// </summary>
		ObservableCollection<CategoryItem> categoryItemsOriginal;
		ObservableCollection<CategoryItem> categoryItems;
		CategoryItem selectedCategoryItem;
		Color selectedCategoryItemColor;

		ObservableCollection<SubCategoryItem> selectedSubcategoryItems;
		bool selectedSubcategoriesVisible;


		ObservableCollection<ObservationBaseItem> observationItems;
		bool noResultsFoundVisible;
		string emptySearchImageUrl;
		string emptySearchText2;

		/// <summary>
		/// Starting texts shown until the first loads fill in real counts.
		/// </summary>
		string proyectosCountText = TextResources.bc_projects;
		string observacionesCountText = " (0)";
		bool isRefreshing;

		/// <summary>
		/// Token source of the latest reload; each reload cancels it and replaces it.
		/// </summary>
		CancellationTokenSource initializeCancellationTS;

		#endregion

		#region Public props

		public string ProyectosCountText { get => proyectosCountText; set => SetProperty(ref proyectosCountText, value); }
		public ObservableCollection<BCProjectItem> ProjectList
		{
			get => projectList;
			set => SetProperty(ref projectList, value);
		}

		public bool ProjectViewsVisible
		{
			get => projectViewsVisible;
			set => SetProperty(ref projectViewsVisible, value);
		}

		public string ObservacionesCountText
		{
			get => observacionesCountText;
			set => SetProperty(ref observacionesCountText, value);
		}
		public ObservableCollection<CategoryItem> CategoryItems
		{
			get => categoryItems;
			set => SetProperty(ref categoryItems, value);
		}

		public CategoryItem SelectedCategoryItem
		{
			get => selectedCategoryItem;
			set
			{
				SetProperty(ref selectedCategoryItem, value);

				// Uses the category's hex color when it has one; the view-all and filter entries
				// set no Color, so they fall back to the app's white resource.
				if (!string.IsNullOrEmpty(selectedCategoryItem?.Color))
					SelectedCategoryItemColor = Color.FromHex(selectedCategoryItem.Color);
				else
					SelectedCategoryItemColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorWhiteBoostTheChange"];

			}
		}

		public Color SelectedCategoryItemColor
		{
			get => selectedCategoryItemColor;
			set
			{
				SetProperty(ref selectedCategoryItemColor, value);
			}

		}

		public ObservableCollection<SubCategoryItem> SelectedSubcategoryItems
		{
			get => selectedSubcategoryItems;
			set
			{
				SetProperty(ref selectedSubcategoryItems, value);
				// Row visibility follows null-ness, so assigning null, as done for the filter and
				// view-all entries, hides the subcategory row.
				if (selectedSubcategoryItems != null)
					SelectedSubcategoriesVisible = true;
				else
					SelectedSubcategoriesVisible = false;
			}
		}

		public bool SelectedSubcategoriesVisible
		{
			get => selectedSubcategoriesVisible;
			set => SetProperty(ref selectedSubcategoriesVisible, value);
		}

		public ObservableCollection<ObservationBaseItem> ObservationItems
		{
			get => observationItems;
			set => SetProperty(ref observationItems, value);
		}

		public bool NoResultsFoundVisible
		{
			get => noResultsFoundVisible;
			set => SetProperty(ref noResultsFoundVisible, value);
		}

		public string EmptySearchImageUrl
		{
			get => emptySearchImageUrl;
			set => SetProperty(ref emptySearchImageUrl, value);
		}

		public string EmptySearchText2
		{
			get => emptySearchText2;
			set => SetProperty(ref emptySearchText2, value);
		}

		public bool IsRefreshing
		{
			get => isRefreshing;
			set => SetProperty(ref isRefreshing, value);
		}
		#endregion

		#region Commands
		public ICommand RefreshCommand { get; }
		public ICommand PlusIconTappedCommand { get; }
		public ICommand ShowSearchPageCommand { get; }
		public ICommand LoadMoreProjectsCommand { get; }
		public ICommand LoadMoreObservationsCommand { get; }
		public ICommand OpenProjectsCommand { get; }

		#endregion

		#region Constructor
		public BCExploreViewModel()
		{
			try
			{
				// Any failure here, such as a missing key or a configuration that is not a
				// dictionary, is swallowed and leaves EmptySearchImageUrl null.
				string url = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["emptySearchImage"].ToString();
				url = RouterUtils.GetGraphQLUrlImage(url, RouterUtils.ErrorImageEnum.noResults);
				EmptySearchImageUrl = url;
			}
			catch (Exception)
			{

			}

			RefreshCommand = new Command(RefreshCommandHandler);
			PlusIconTappedCommand = new Command(PlusIconTappedCommandHandler);
			ShowSearchPageCommand = new Command(ShowSearchPageCommandHandler);
			LoadMoreProjectsCommand = new Command(LoadMoreProjectsCommandHandler);
			LoadMoreObservationsCommand = new Command(LoadMoreObservationsCommandHandler);
			OpenProjectsCommand = new Command(OpenProjectsCommandHandler);

			// Started without awaiting, so the constructor returns while categories and data are
			// still loading.
			InitializePageAsync(true);
		}
		#endregion

		#region Methods

		public async Task InitializePageAsync(bool firstInit = false)
		{
			// Marks the earlier load as stale; its awaited results are then discarded in
			// LoadProjects and LoadObservations.
			initializeCancellationTS?.Cancel();
			initializeCancellationTS = new CancellationTokenSource();

			await InitializePageAsync(initializeCancellationTS.Token, firstInit);
		}

		async Task InitializePageAsync(CancellationToken cancellationToken, bool firstInit = false)
		{
			Task loadProjectTask;
			Task loadObservationTask;

			if (firstInit)
			{
				// Waiting here ensures the global category data has been loaded before it is
				// copied.
				await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;

				categoryItemsOriginal = BCGlobals.CategoryPageItem.GetCategoryItemsCopy();
				var localCategoryItems = new ObservableCollection<CategoryItem>(categoryItemsOriginal);
				var viewAllCategoryItem = new CategoryItem()
				{
					Title = BCExploreCategoryTemplateSelector.VIEW_ALL_ITEM,
					ContentId = BCExploreCategoryTemplateSelector.VIEW_ALL_ITEM,
					Selected = true
				};
				localCategoryItems.Insert(0, viewAllCategoryItem);
				// Both entries are inserted at index 0, so the final order is filter, view-all,
				// then the real categories.
				localCategoryItems.Insert(0, new CategoryItem() { Title = BCExploreCategoryTemplateSelector.FILTER_ITEM, ContentId = BCExploreCategoryTemplateSelector.FILTER_ITEM });
				CategoryItems = localCategoryItems;

				SelectedCategoryItem = viewAllCategoryItem;
				// If the view-all entry carries no subcategory collection, this yields null and
				// the subcategory row stays hidden.
				SelectedSubcategoryItems = GetSubcatItemsWithViewAll(SelectedCategoryItem.SubCategoryItems);
			}

			// Both loads are started before awaiting, so projects and observations are fetched
			// concurrently.
			loadProjectTask = LoadProjects(cancellationToken);
			loadObservationTask = LoadObservations(cancellationToken);

			await Task.WhenAll(loadProjectTask, loadObservationTask);

		}
		async Task LoadProjects(CancellationToken cancellationToken)
		{
			var bcProjectPage = await GetProjectsTask();

			if (!cancellationToken.IsCancellationRequested)
			{
				// An empty or missing page leaves the previous project list and count text
				// unchanged.
				if(bcProjectPage?.Content?.Any() == true)
				{
					var bcProjectPageItem = new BCProjectPageItem(bcProjectPage);
					ProjectList = bcProjectPageItem.BCProjectItems;
					ProjectViewsVisible = ProjectList?.Any() == true;
					ProyectosCountText = string.Format(TextResources.bc_total_projects, bcProjectPage.PageInfo.TotalElements);
				}
			}

		}

		async Task LoadObservations(CancellationToken cancellationToken)
		{
			var observationsTask = GetObservationsTask();
			var observationsCountTask = GetObservationsCountTask();

			// Both requests are already running; awaiting them in turn does not serialize them.
			var observations = await observationsTask;
			var countObservation = await observationsCountTask;

			if (!cancellationToken.IsCancellationRequested)
			{
				// The page item is built from the response together with the request's Count.
				var observationPageItem = new BCObservationPageItem(observations, observationsRequest.Count);
				ObservationItems = observationPageItem?.ObservationItems;
				// A missing count shows as " (0)".
				ObservacionesCountText = $" ({countObservation?.count ?? 0})";
				NoResultsFoundVisible = observationPageItem != null && observationPageItem.TotalElements == 0;
				// The subcategory-specific empty message is used only when a real subcategory, not
				// view-all, is selected.
				if (SelectedSubcategoriesVisible && SelectedSubcategoryItems != null && !SelectedSubcategoryItems.Any(x => x.Name == BCExploreCategoryTemplateSelector.VIEW_ALL_ITEM && x.Selected))
					EmptySearchText2 = TextResources.bc_explore_no_results_text_2;
				else
					EmptySearchText2 = TextResources.bc_explore_no_results_text_2_no_sub;
			}

		}

		public void GoToObservationDetail(ObservationBaseItem observationTapped)
		{

			// The structure id decides whether the tapped item is cast to ObservationItem or
			// ObservationSummaryItem; passing RefreshCommandHandler lets the detail page reload
			// this list.
			if (observationTapped.StructureId == ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["observationStructureId"].ToString())
			{
				Navigation.PushAsync(new BCObservationDetailPage(fromCreateObservation: false, refreshParent: RefreshCommandHandler)
				{
					BindingContext = new BCObservationDetailViewModel((ObservationItem)observationTapped, observationTapped.HasGroup)
				});
			}
			else
			{
				Navigation.PushAsync(new BCObservationDetailPage(fromCreateObservation: false, refreshParent: RefreshCommandHandler)
				{
					BindingContext = new BCObservationDetailViewModel((ObservationSummaryItem)observationTapped, observationTapped.HasGroup)
				});
			}

			
		}

		/// <summary>
		/// True starts over with a new request; false advances the page of the stored one, keeping
		/// its filters.
		/// </summary>
		Task<BCProjectPage> GetProjectsTask(bool newRequest = true)
		{
			if (newRequest)
			{
				projectsRequest = new BCProjectsRequest();
			}
			else
			{
				projectsRequest.IncrementPage();
			}

			return bcProjectService.GetProjects(projectsRequest, false);
		}

		Task<ObservationPageItem> GetObservationsTask(bool newRequest = true)
		{
			if (newRequest)
			{
				var observationStructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["observationStructureId"].ToString();
				var observationSummaryStructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["observationSummaryStructureId"].ToString();
				var tagmain = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["tagmain"].ToString();
				// Filter id comes from the first selected subcategory other than view-all.
				var subcatId = SelectedSubcategoryItems?.FirstOrDefault(x => x.Selected && x.Name != BCExploreCategoryTemplateSelector.VIEW_ALL_ITEM)?.SubCategoryId;
				// With no such subcategory, the view-all category filters by an empty id; any
				// other category uses its CategoryParent's SubCategoryId, or empty if that is
				// missing.
				subcatId ??= SelectedCategoryItem.ContentId == BCExploreCategoryTemplateSelector.VIEW_ALL_ITEM ? string.Empty : SelectedCategoryItem.CategoryParent?.SubCategoryId ?? string.Empty;
				// Queries both observation structure ids, tagged with the configured main tag and
				// filtered by the one subcategory id.
				observationsRequest = new ObservationsRequest(new string[2] { observationStructureId, observationSummaryStructureId }, new string[1] { tagmain }, new string[1] { subcatId });
			}
			else
			{
				// Paging keeps the filters of the last fresh request; selection changes always
				// create a new request through InitializePageAsync.
				observationsRequest.IncrementPage();
			}

			return observationService.GetObservations(observationsRequest, new ServiceConfiguration() { RetryToast = true, RetryModal = false });
		}

		/// <summary>
		/// Counts only the full observation structure, not the summary one, and picks the
		/// subcategory by the same rule as GetObservationsTask.
		/// </summary>
		Task<BCCountContent> GetObservationsCountTask()
		{
			var observationStructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["observationStructureId"].ToString();
			var subcatId = SelectedSubcategoryItems?.FirstOrDefault(x => x.Selected && x.Name != BCExploreCategoryTemplateSelector.VIEW_ALL_ITEM)?.SubCategoryId;
			subcatId ??= SelectedCategoryItem.ContentId == BCExploreCategoryTemplateSelector.VIEW_ALL_ITEM ? string.Empty : SelectedCategoryItem.CategoryParent?.SubCategoryId ?? string.Empty;
			var bcStructureCategoryCountRequest = new BCStructureCategoryCountRequest(observationStructureId, subcatId);
			return exploreService.GetStructureCategoryCount(bcStructureCategoryCountRequest);
		}

		ObservableCollection<SubCategoryItem> GetSubcatItemsWithViewAll(ObservableCollection<SubCategoryItem> subcatItems)
		{
			// A category without subcategories gets no subcategory row.
			if (subcatItems == null)
				return null;
			// Por defecto se tiene que seleccionar Ver todos
			ObservableCollection<SubCategoryItem> selectedSubCatItems = new ObservableCollection<SubCategoryItem>(subcatItems);
			// Every subcategory is deselected so that the inserted view-all entry is the only
			// selected one.
			selectedSubCatItems.ForEach(x => x.Selected = false);
			//Buscamos el color de la subcategoria 
			var colorSubcat = categoryItemsOriginal.FirstOrDefault(x => x.SubCategoryItems.Any(y => y.SubCategoryId == selectedSubCatItems.FirstOrDefault()?.SubCategoryId))?.Color;
			selectedSubCatItems.Insert(0, new SubCategoryItem()
			{
				Name = BCExploreCategoryTemplateSelector.VIEW_ALL_ITEM,
				SubCategoryId = BCExploreCategoryTemplateSelector.VIEW_ALL_ITEM,
				Selected = true,
				ParentId = colorSubcat
			});

			return selectedSubCatItems;
		}

		void RefreshCommandHandler()
		{
			// A local async void keeps the command's handler synchronous while still clearing
			// IsRefreshing after the reload finishes.
			async void action()
			{
				IsRefreshing = true;

				await InitializePageAsync();

				IsRefreshing = false;
			}

			action();
		}

		async void PlusIconTappedCommandHandler()
		{

			// Hands RefreshCommand to the root page before navigating to the category page.
			BCRootPage.RootPageInstance.RegisterProcessFirstPage(RefreshCommand);
			// Waiting for the categories ensures the pushed page has them loaded.
			await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;
			await Navigation.PushAsync(new BCObservationCategoryPage()
			{
				BindingContext = new BCObservationCategoryViewModel()
			});

		}
		
		async void ShowSearchPageCommandHandler()
		{

			// The search page likewise needs the global categories loaded before it is shown.
			await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;
			
			await Navigation.PushAsync(new BCSearchPage()
			{
				BindingContext = new BCSearchViewModel()
			});
		}

		async void LoadMoreProjectsCommandHandler()
		{
			// Requests the next page of the stored project request and appends its items to the
			// existing ProjectList.
			var bcProjectPage = await GetProjectsTask(false);
			if (bcProjectPage?.Content?.Any() == true)
			{
				var bcProjectPageItem = new BCProjectPageItem(bcProjectPage);

				foreach (var projectItem in bcProjectPageItem.BCProjectItems)
					ProjectList.Add(projectItem);

				// Unlike LoadProjects, the text is the plain projects label plus the total; for
				// example, 42 total elements gives bc_projects followed by " (42)".
				ProyectosCountText = string.Format(string.Concat(TextResources.bc_projects, " ({0})"), bcProjectPage?.PageInfo?.TotalElements ?? 0);
			}
		}

		async void LoadMoreObservationsCommandHandler()
		{
			// Next page of the stored observation request; this path does not check for
			// cancellation, so its items are appended whenever it completes.
			var observationsPage = await GetObservationsTask(false);
			var observationPageItem = new BCObservationPageItem(observationsPage, observationsRequest.Count);
			// An empty page changes nothing, including the empty-result flags.
			if (observationPageItem?.ObservationItems?.Any() == true)
			{
				foreach (var observationItem in observationPageItem?.ObservationItems)
					ObservationItems.Add(observationItem);

				NoResultsFoundVisible = observationPageItem != null && observationPageItem.TotalElements == 0;
				if (SelectedSubcategoriesVisible && SelectedSubcategoryItems != null && !SelectedSubcategoryItems.Any(x => x.Name == BCExploreCategoryTemplateSelector.VIEW_ALL_ITEM && x.Selected))
					EmptySearchText2 = TextResources.bc_explore_no_results_text_2;
				else
					EmptySearchText2 = TextResources.bc_explore_no_results_text_2_no_sub;
			}
		}

		public void ChangeSelectedCategory(CategoryItem selectedItem)
		{
			// Matches by ContentId, so the caller may pass a different instance that represents
			// the same category.
			var newSelectedItem = CategoryItems.FirstOrDefault(x => x.ContentId == selectedItem.ContentId);

			if (newSelectedItem != null && newSelectedItem != SelectedCategoryItem)
			{
				// The old item is deselected before replacement, and the new one is flagged after
				// the setter has updated the color.
				SelectedCategoryItem.Selected = false;
				SelectedCategoryItem = newSelectedItem;
				SelectedCategoryItem.Selected = true;

				// Only real categories get a subcategory row, starting on view-all; the filter and
				// view-all entries hide it.
				if (categoryItemsOriginal.Contains(SelectedCategoryItem))
				{
					SelectedSubcategoryItems = GetSubcatItemsWithViewAll(SelectedCategoryItem.SubCategoryItems);
				}
				else
				{
					SelectedSubcategoryItems = null;
				}
			}

			// The reload runs even when the selection did not change, so tapping the current
			// category refreshes the data.
			_ = InitializePageAsync();
		}

		public void ChangeSelectedSubcategory(SubCategoryItem subcategoryItem)
		{
			// Tapping the subcategory that is already selected does nothing and triggers no
			// reload.
			if (subcategoryItem.Selected)
				return;

			if (SelectedSubcategoryItems != null)
			{
				foreach (var item in SelectedSubcategoryItems)
				{
					item.Selected = false;
				}
				// The tapped item is marked only when a subcategory list exists; the reload below
				// runs either way.
				subcategoryItem.Selected = true;
			}

			_ = InitializePageAsync();
		}

		void OpenProjectsCommandHandler()
		{
			Navigation.PushAsync(new BCProjectsPage()
			{
				BindingContext = new BCProjectsViewModel()
			});
		}

		public void ProjectDetail(BCProjectItem projectItem)
		{
			// A null project is ignored.
			if (projectItem != null)
			{
				Navigation.PushAsync(new BCProjectDetailPage()
				{
					BindingContext = new BCProjectDetailViewModel(projectItem)
				});
			}
		}

		#endregion


	}
}
