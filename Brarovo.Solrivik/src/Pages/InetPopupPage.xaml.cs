/*
 * Code-behind for a popup that offers close, cancel and one or two action buttons, and hands each
 * outcome to the InetPopupViewModel set as its binding context. Button handlers are attached in
 * OnAppearing and detached in OnDisappearing, so the two lists must stay in step or handlers fire
 * more than once. Every handler pops the popup first and only then calls the view model. On
 * appearing, the three-button row is swapped for its landscape variant when a label is too long
 * for it.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InetPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Measures how many lines a label needs at a given width, font size and family, through
        /// the platform's registered ITextMeter.
        /// </summary>
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();
        public InetPopupPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CloseButton.Clicked += OnCloseClicked;
            CancelButton.Clicked += OnCloseClicked;
            ActionButton.Clicked += OnActionClicked;
            CnlButton.Clicked += OnCloseClicked;
            ActButton.Clicked += OnActionClicked;
            SecondActButton.Clicked += OnSecondActionClicked;
            CnlButtonLandScape.Clicked += OnCloseClicked;
            ActButtonLandScape.Clicked += OnActionClicked;
            SecondActButtonLandScape.Clicked += OnSecondActionClicked;

            // Switches layouts if any label measures two or more lines at its width less 20, or
            // has more than 11 characters. For example, a 16-character label such as "Reintentar
            // ahora" forces the landscape grid whatever its measured line count.
            if (ThreeButtonsGrid.IsVisible)
            {
                var button_width_reduction = 20;
                int actionLineCount = textMeter.GetLineCount(ActButton.Text, ActButton.Width - button_width_reduction, ActButton.FontSize, ActButton.FontFamily);
                int secondActionLineCount = textMeter.GetLineCount(SecondActButton.Text, SecondActButton.Width - button_width_reduction, SecondActButton.FontSize, SecondActButton.FontFamily);
                int cancelLineCount = textMeter.GetLineCount(CnlButton.Text, CnlButton.Width - button_width_reduction, CnlButton.FontSize, CnlButton.FontFamily);
                if (actionLineCount >= 2 || secondActionLineCount >= 2 || cancelLineCount >= 2 || 
                    ActButton.Text.Length > 11 || SecondActButton.Text.Length > 11 || CnlButton.Text.Length > 11 )
                {
                    ThreeButtonsGridLandScape.IsVisible = true;
                    ThreeButtonsGrid.IsVisible = false;
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            (this.BindingContext as InetPopupViewModel).Title = string.Empty;
            (this.BindingContext as InetPopupViewModel).TitleInfo = string.Empty;
            (this.BindingContext as InetPopupViewModel).Icon = string.Empty;
            CloseButton.Clicked -= OnCloseClicked;
            CancelButton.Clicked -= OnCloseClicked;
            ActionButton.Clicked -= OnActionClicked;
            CnlButton.Clicked -= OnCloseClicked;
            ActButton.Clicked -= OnActionClicked;
            SecondActButton.Clicked -= OnSecondActionClicked;
            CnlButtonLandScape.Clicked -= OnCloseClicked;
            ActButtonLandScape.Clicked -= OnActionClicked;
            SecondActButtonLandScape.Clicked -= OnSecondActionClicked;
        }

        protected override bool OnBackButtonPressed()
        {
            // The close is started without being awaited. Returning true consumes the back press,
            // so default back navigation does not also run.
            Close(BindingContext as InetPopupViewModel).ConfigureAwait(false);
            return true;
        }

        private async void OnCloseClicked(object sender, EventArgs e)
        {
            // Only CloseButton is disabled during the close, even when Cancel or another close
            // button raised the event.
            CloseButton.IsEnabled = false;
            await Close(this.BindingContext as InetPopupViewModel);
            CloseButton.IsEnabled = true;
        }

        private async void OnActionClicked(object sender, EventArgs e)
        {
            // The view model is read before popping, and its action runs only after the popup has
            // been removed.
            InetPopupViewModel popupViewModel = (InetPopupViewModel)BindingContext;
            await Navigation.PopPopupAsync();
            popupViewModel.OnPopupAction();
        }
        private async void OnSecondActionClicked(object sender, EventArgs e)
        {
            InetPopupViewModel popupViewModel = (InetPopupViewModel)BindingContext;
            await Navigation.PopPopupAsync();
            popupViewModel.OnPopupSecondAction();
        }
        
        private async System.Threading.Tasks.Task Close(InetPopupViewModel inetPopupViewModel)
        { 
            await Navigation.PopPopupAsync();            
            // After popping, either reopens the Inet page through the page service or reports a
            // plain close to the view model, never both.
            if (inetPopupViewModel.ReturnToRootPage)
            {
                Facades.Get<IPageService>().OpenInet(false, null);
            }
            else
            {
                inetPopupViewModel.OnPopupClose();
            } 
        }
    }
}
