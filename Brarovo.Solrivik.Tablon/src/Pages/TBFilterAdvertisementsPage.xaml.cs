/*
 * Code-behind for an advertisement filter page. Whenever its binding context changes, it rebuilds
 * a grid with one auto-height row per dynamic filter view and restores the keyword entry text.
 * While the page is visible, it listens to the price slider's drag events and to country selection
 * changes. A drag turns off the root flyout's gesture until the drag completes, and a new country
 * asks the binding context to update the price range. OnDisappearing detaches these handlers and
 * turns the gesture back on.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public partial class TBFilterAdvertisementsPage: TBFilterAdvertisementsPageXaml
    {
        public TBFilterAdvertisementsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each subscription here is removed in OnDisappearing, so showing the page repeatedly
            // does not stack duplicate handlers.
            PriceRangeSlider.DragStarted += OnDragStarted;
            PriceRangeSlider.DragCompleted += OnDragCompleted;

            CountryFilter.SelectedItemChanged += OnSelectedIndexChanged;            
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (TBRootPage.CurrentRootPage as FlyoutPage).IsGestureEnabled = true;
            PriceRangeSlider.DragStarted -= OnDragStarted;
            PriceRangeSlider.DragCompleted -= OnDragCompleted;
            CountryFilter.SelectedItemChanged -= OnSelectedIndexChanged;
        }

        protected override void OnBindingContextChanged()
        {
            if (BindingContext.CategoryFieldsItem.Filters != null)
                AddDinamicFilters(BindingContext.CategoryFieldsItem.Filters);

            // The entry text is set before InitializeSize runs on the entry's first
            // TitleAnimationBehavior.
            TBEntryKeywords.Text = BindingContext.CategoryFieldsItem.KeywordFilter.SelectedOption.Value;
            ((from behavior in TBEntryKeywords.Behaviors where behavior is Behaviors.TitleAnimationBehavior select behavior).FirstOrDefault() as Behaviors.TitleAnimationBehavior).InitializeSize();
            base.OnBindingContextChanged();
        }  

        private void AddDinamicFilters(System.Collections.ObjectModel.ObservableCollection<Model.FilterItemBase> filterItemsBase)
        {
            // Children and row definitions are both cleared, so a new context replaces the old
            // rows instead of appending. Three filters give rows 0, 1 and 2.
            ClearDinamicGrid();

            var row = 0;
            foreach (var filterBase in filterItemsBase)
            {
                GridDinamicFilters.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var view = filterBase.GetView();
                GridDinamicFilters.Children.Add(view);
                Grid.SetRow(view, row);

                row++;
            }
        }

        private void ClearDinamicGrid()
        {
            GridDinamicFilters.Children.Clear();
            GridDinamicFilters.RowDefinitions.Clear();
        }

        private void OnSelectedIndexChanged(object sender, object e)
        {
            BindingContext?.UpdateRangePrice();
        }

        /// <summary>
        /// The flyout gesture stays off for the length of a slider drag and is re-enabled in
        /// OnDragCompleted or OnDisappearing.
        /// </summary>
        private void OnDragStarted(object sender, EventArgs e)
        {
            (TBRootPage.CurrentRootPage as FlyoutPage).IsGestureEnabled = false;
        }

        private void OnDragCompleted(object sender, EventArgs e)
        {
            (TBRootPage.CurrentRootPage as FlyoutPage).IsGestureEnabled = true;
        }
    }
}
