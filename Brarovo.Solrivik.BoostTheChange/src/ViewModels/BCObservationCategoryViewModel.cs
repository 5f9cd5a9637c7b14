/*
 * View model for a category page: it takes the shared category page item from BCGlobals when
 * constructed and exposes a command that turns a tapped CategoryItem into a pushed
 * create-observation page.
 */
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCObservationCategoryViewModel : BCBaseViewModel
    {
        private CategoryPageItem categoryPageItem;
        public CategoryPageItem CategoryPageItem
        {
            get { return this.categoryPageItem; }
            set { this.SetProperty(ref this.categoryPageItem, value); }
        }

        public ICommand ObservationClickCommand { get; }

        public BCObservationCategoryViewModel() : base()
        {
            this.ObservationClickCommand = new Command<CategoryItem>(ObservationClickCommandHandler);
            // The global is read once here, so a later change to BCGlobals.CategoryPageItem only
            // shows if this property is set again.
            this.CategoryPageItem = (BCGlobals.CategoryPageItem);
        }

        private void ObservationClickCommandHandler(CategoryItem item)
        {
            Navigation.PushAsync(new BCCreateObservationPage(false)
            {
                BindingContext = new BCCreateObservationViewModel(new CategoryItem(item), null, false)
            });
        }

    }
}
