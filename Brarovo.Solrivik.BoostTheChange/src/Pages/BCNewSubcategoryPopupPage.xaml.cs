/*
 * Shows a popup where the user enters a new subcategory, using the BCNewSubcategoryPopupViewModel
 * found in BindingContext. Button handlers are attached in OnAppearing and detached in
 * OnDisappearing. The close and Cancel buttons only dismiss the popup. The action button dismisses
 * it first and then calls the view model's OnPopupAction. Typing in the editor changes its font
 * size and height, and updates a character counter.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCNewSubcategoryPopupPage : Rg.Plugins.Popup.Pages.PopupPage, IClosable
    {
        private BCNewSubcategoryPopupViewModel popupViewModel;

        public BCNewSubcategoryPopupPage()
        {


            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CloseButton.Clicked += OnCloseClicked;
            this.CancelButton.Clicked += OnCloseClicked;
            this.ActionButton.Clicked += OnActionClicked;
            // BindingContext must already hold a BCNewSubcategoryPopupViewModel when the page
            // appears, or this cast throws.
            popupViewModel = (BCNewSubcategoryPopupViewModel)this.BindingContext;

            this.Placeholder.TextChanged += (sender, e) =>
            {
                //we use the template FontSize = 11 or 13
                double fontSize = string.IsNullOrEmpty(this.Placeholder.Text) ? (int)Application.Current.Resources["11HelveticaSize"] : (int)Application.Current.Resources["13HelveticaSize"];

                this.Placeholder.FontSize = fontSize;

                // Height grows by 16 for every full 40 characters. For example, 85 characters
                // gives 2 steps, so the height is 16 + 32 = 48. Text under 40 characters keeps the
                // current HeightRequest.
                int numberOfParagraphs = (int)(this.Placeholder.Text.Length / 40);
                double heightFactor = numberOfParagraphs * 16;
                double newEditorHeight = numberOfParagraphs < 1 ? this.Placeholder.HeightRequest : 16 + heightFactor;
                this.Placeholder.HeightRequest = newEditorHeight;
            };
            if (this.Placeholder.IsVisible)
            {
                this.Placeholder.Focus();
            }
        }

        protected override void OnDisappearing()
        {
            CloseButton.Clicked -= OnCloseClicked;
            this.CancelButton.Clicked -= OnCloseClicked;
            this.ActionButton.Clicked -= OnActionClicked;
            base.OnDisappearing();
        }

        public async System.Threading.Tasks.Task Close()
        {
            var popupViewModel = (BCNewSubcategoryPopupViewModel)this.BindingContext;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this, true);
        }

        private void PlaceholderEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The counter reads like "12/50" and switches to the white colour as soon as any text
            // is present.
            NumberCharsLabel.TextColor = Placeholder.Text.Length > 0 ? (Color)Application.Current.Resources["ColorWhiteBoostTheChange"] : (Color)Application.Current.Resources["ColorPlaceHolderBoost"];
            ((BCNewSubcategoryPopupViewModel)this.BindingContext).DescriptionChars = this.Placeholder.Text.Length.ToString() + "/" + 50.ToString();
        }

        private async void OnCloseClicked(object sender, System.EventArgs e)
        {
            await Close();
        }

        private async void OnActionClicked(object sender, System.EventArgs e)
        {
            var popupViewModel = (BCNewSubcategoryPopupViewModel)this.BindingContext;
            // The popup is removed, with animation, before the view model's action runs.
            await PopupNavigation.Instance.RemovePageAsync(this, true);
            popupViewModel.OnPopupAction();
        }
    }
}
