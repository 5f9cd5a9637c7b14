/*
 * Backs a category picker. It loads categories from the advertisement service into one flat list,
 * and choosing one opens the advertisement form for that category. PullCategories has to finish
 * before a selection, since the handler looks up the chosen id in Categories. A selection checks
 * location permission to decide whether the form shows a map. It then shows a loading indicator,
 * pushes the form with a new advertisement carrying only the category id and name, and dismisses
 * the indicator.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBSelectCategoryViewModel : TBBaseViewModel
    {
        #region Properties
        /// <summary>
        /// Passed explicitly to SetProperty as the property name raised in the change notification.
        /// </summary>
        public const string CategoriesPropertyName = "Categories";
        private RangeEnabledObservableCollection<Category> categories;

        private ICommand categorySelectedCommand;

        public RangeEnabledObservableCollection<Category> Categories
        {
            get => categories;
            set => SetProperty(ref categories, value, CategoriesPropertyName);
        }
        public ICommand CategorySelectedCommand
        {
            get => categorySelectedCommand;
            set => SetProperty(ref categorySelectedCommand, value);
        }
        private ILoadingPopupService loadingPopupService = DependencyService.Get<ILoadingPopupService>();
        private IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        #endregion

        #region Constructor
        public TBSelectCategoryViewModel()
        {
            CategorySelectedCommand = new Command<string>(CategorySelectedCommandHandler);
        }
        #endregion

        #region Methods
        public async Task PullCategories()
        {
            var categoriesResponse = await advertisementService.GetAllCategoriesAsync();
            var categoriesMother = new RangeEnabledObservableCollection<Category>();
            
            // A parent with subcategories contributes its subcategories but not itself, in
            // response order. Parents without subcategories are appended after all of those; e.g.
            // [A{a1, a2}, B{}, C{c1}] becomes [a1, a2, c1, B].
            foreach (var motherCategory in categoriesResponse.Where(x => x.Categories != null && x.Categories.Any()))
            {
                categoriesMother.AddRange(motherCategory.Categories);
            }

            foreach (var categoryResponse in categoriesResponse.Where(x => x.Categories == null || !x.Categories.Any()))
            {
                categoriesMother.Add(categoryResponse);
            }
            // Assigned once at the end, so the view sees a single collection swap rather than one
            // change per item.
            Categories = categoriesMother;
        }

        public async Task<bool> CheckLocationPermissions()
        {
            bool showMap = false;
            // Only Android asks the platform service; every other platform shows the map without a
            // check.
            if (Device.RuntimePlatform == Device.Android)
            {
                var status = await PlatformService.CheckLocationPermissions();
                showMap = status;
            }
            else
            {
                showMap = true;
            }

            return showMap;
        }

        public void CategorySelectedCommandHandler(string categoryId)
        {
            // Started without awaiting, so the command returns immediately.
            this.CategorySelectedCommandHandlerAsync(categoryId).ConfigureAwait(false);
        }

        private async Task CategorySelectedCommandHandlerAsync(string categoryId)
        {
            // Any exception on the way, including one from a category id with no match in
            // Categories, is logged rather than rethrown.
            try
            {
                var showMap = await CheckLocationPermissions();
                var selectedCategory = Categories.FirstOrDefault(x => x.Id == categoryId);
                await loadingPopupService.ShowIndicatorAsync();
                await Navigation.PushAsync(new TBAdvertisementFormPage
                {
                    BindingContext = new TBAdvertisementFormViewModel
                    {
                        ShowMap = showMap,
                        Advertisement = new Service.Model.Advertisement
                        {
                            Category = new CategoryDetail
                            {
                                Id = selectedCategory.Id,
                                Name = selectedCategory.Name
                            }
                        }
                    }
                });

                if (loadingPopupService != null)
                {
                    await loadingPopupService.DismissIndicatorAsync();
                }
            }
            catch(Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        #endregion
    }
}
