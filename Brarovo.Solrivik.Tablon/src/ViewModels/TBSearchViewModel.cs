/*
 * Drives a keyword search screen. The search sends the keyword to the advertisement service and
 * shows one row per category group, followed by a total row. Tapping a row opens the
 * advertisements of that category, filtered by the same keyword. Keyword is set by the constructor
 * and through its setter, and either Initialize or SearchCommand runs the search. The commands
 * start their async work without awaiting it, so they return at once and the screen updates when
 * the work finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBSearchViewModel : TBBaseViewModel
    {
        #region Properties

        public ICommand ItemTappedCommand { get; private set; }

        public ICommand BackwardCommand { get; private set; }

        public ICommand SearchCommand { get; private set; }

        private string keyword;

        public string Keyword
        {
            get => keyword;
            set => SetProperty(ref keyword, value);
        }

        private ObservableCollection<AdvertisementsByCategoryItem> advertisementsByCategory;

        public ObservableCollection<AdvertisementsByCategoryItem> AdvertisementsByCategory { get => advertisementsByCategory; set => SetProperty(ref advertisementsByCategory, value); }

        private AdvertisementsByCategoryItem currentAdvertisementsByCategory;
        public AdvertisementsByCategoryItem CurrentAdvertisementsByCategory
        {
            get => currentAdvertisementsByCategory;
            set => SetProperty(ref currentAdvertisementsByCategory, value);
        }

        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService when the view model is created.
        /// </summary>
        readonly IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();

        #endregion

        #region constructors
        /// <summary>
        /// Private, so every instance comes through the keyword constructor, which chains here to
        /// create the commands first.
        /// </summary>
        TBSearchViewModel()
        {
            this.ItemTappedCommand = new Command(this.NavigateToAdvertisementPage);
            this.BackwardCommand = new Command(this.Backward);
            this.SearchCommand = new Command(this.Search);
        }

        public TBSearchViewModel(string keyword) : this()
        {
            this.Keyword = keyword;
        }
        #endregion

        #region methods

        public void Initialize()
        {
            this.Search();
        }

        private void NavigateToAdvertisementPage()
        {
            this.NavigateToAdvertisementPageAsync().ConfigureAwait(false);
        }

        private async Task NavigateToAdvertisementPageAsync()
        {
            // A row with a count of zero opens nothing. CurrentAdvertisementsByCategory has to
            // hold the tapped row before the command runs.
            if (CurrentAdvertisementsByCategory.Count > 0)
            {
                // The next page's filter repeats the search keyword and adds the row's category
                // id, so that page lists only that category's matches.
                var advertisementsPaging = new AdvertisementsPaging
                {
                    CategoryName = CurrentAdvertisementsByCategory.Category,
                    Filter = new AdvertisementFilter
                    {
                        Keywords = Keyword,
                        IdCategory = CurrentAdvertisementsByCategory.IdCategory
                    }
                };
                var newPage = new TBAdvertisementsPage()
                {
                    BindingContext = new TBAdvertisementsViewModel(advertisementsPaging, false)
                };
                await PushAsync(newPage);
            }
        }
        
        private void Backward()
        {
            this.PopAsync().ConfigureAwait(false);
        }

        private void Search()
        {
            this.SearchAsync().ConfigureAwait(false);
        }

        private async Task SearchAsync()
        {
            // A blank or whitespace-only keyword skips the service and empties the current
            // collection in place rather than replacing it.
            if (!this.ContainsKeyword())
            {
                this.ClearList();
                return;
            }

            // On success the whole collection is replaced. If the call throws, the error is logged
            // and the previous results stay on screen.
            try
            {
                var advertisements = await this.GetAdvertisementsByCategoryAsync();
                AdvertisementsByCategory = new ObservableCollection<AdvertisementsByCategoryItem>(advertisements);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void ClearList()
        {
            if (AdvertisementsByCategory != null)
            {
                AdvertisementsByCategory.Clear();
            }
        }

        private bool ContainsKeyword()
        {
            return !string.IsNullOrWhiteSpace(Keyword);
        }

        private async Task<IList<AdvertisementsByCategoryItem>> GetAdvertisementsByCategoryAsync()
        {
            var advertisementsPaging = new AdvertisementsPaging
            {
                Filter = new AdvertisementFilter
                {
                    Keywords = Keyword
                }
            };

            IList<AdvertisementsByCategoryItem> rows = new List<AdvertisementsByCategoryItem>();
            var response = await this.advertisementService.GetAdvertisementsAsync(advertisementsPaging);
            // A null response or a null group list yields an empty list, so no rows are shown.
            // Otherwise one row is built per group and a total row built from those rows is
            // appended last; e.g. three groups give four rows.
            if (response?.AdvertisementsGroup != null)
            {
                rows = response.AdvertisementsGroup.Select(x => new AdvertisementsByCategoryItem(x)).ToList();
                rows.Add(AdvertisementsByCategoryItem.CreateTotalOfAdvertisements(rows));
            }

            return rows;
        }

       
        #endregion

    }
}
