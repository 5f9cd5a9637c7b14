/*
 * Drives a filter screen that edits a copy of the caller's CategoryFieldsItem. SearchCommand
 * raises OnSearch with that copy and then leaves the page. BackwardCommand leaves without raising
 * anything, so the caller's filters stay as they were. CleanFilterCommand and UpdateRangePrice act
 * only on the copy.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Tablon.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBFilterAdvertisementsViewModel : TBBaseViewModel
    {
        #region Eventos.

        /// <summary>
        /// Evento que se dispara cuando se cambia algún filtro y se debe actualizar el resultado de la búsqueda.
        /// </summary>
        public event EventHandler<CategoryFieldsItem> OnSearch;

        #endregion
        #region Propiedades.

        public ICommand BackwardCommand { get; private set; }

        public ICommand CleanFilterCommand { get; private set; }

        public ICommand SearchCommand { get; private set; }

        private CategoryFieldsItem categoryFieldsItem;
        public CategoryFieldsItem CategoryFieldsItem
        {
            get { return this.categoryFieldsItem; }
            set { SetProperty(ref this.categoryFieldsItem, value, nameof(CategoryFieldsItem)); }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Private, so every instance is built with a category through the public constructor.
        /// </summary>
        private TBFilterAdvertisementsViewModel()
        {
            this.BackwardCommand = new Command(Backward);
            this.CleanFilterCommand = new Command(CleanFilter);
            this.SearchCommand = new Command(Search);
        }

        public TBFilterAdvertisementsViewModel(CategoryFieldsItem categoryFieldsItem) : this()
        {
            // Cloning keeps edits on this screen off the caller's object until Search hands the
            // copy back.
            this.CategoryFieldsItem = (CategoryFieldsItem)categoryFieldsItem.Clone();
        }

        /// <summary>
        /// Starts the price-range update without waiting for it to finish.
        /// </summary>
        public void UpdateRangePrice()
        {
            UpdateRangePriceAsync().ConfigureAwait(false);
        }

        private void CleanFilter()
        {
            CategoryFieldsItem.Clean();
        }

        private void Backward()
        {
            PopAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The event is raised before the page is popped, so the subscriber gets the fields while
        /// this screen is still open. With no subscriber, the page simply closes.
        /// </summary>
        private void Search()
        {
            this.OnSearch?.Invoke(this, this.CategoryFieldsItem);
            PopAsync().ConfigureAwait(false);
        }

        #endregion

        private async Task UpdateRangePriceAsync()
        {
            await CategoryFieldsItem.UpdateRangePrice();
        }
    }
}
