/*
 * Backs the information screen: it builds upper-cased title and button texts from the localized
 * resources and binds the button to closing the page.
 */
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Tablon.Service;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBInfoViewModel : TBBaseViewModel
    {
        public string UpperCaseTitle { get; set; }
        public string UpperCaseButton { get; set; }

        private ICommand onArrowClick;
        public ICommand OnButtonClick { get; set; }
        public ICommand OnArrowClick
        {
            get => onArrowClick;
            set => SetProperty(ref onArrowClick, value);
        }

        public TBInfoViewModel()
        {
            UpperCaseTitle = TextResources.tda_pantalla_tablonAnuncios.ToUpperCase();
            UpperCaseButton = TextResources.tda_help_goto_button.ToUpperCase();
            // The button pops this page off the navigation stack without awaiting the pop.
            OnButtonClick = new Command(OnTablonButtonClicked);
        }
        
        private void OnTablonButtonClicked()
        {
            Navigation
                .PopAsync()
                .ConfigureAwait(false);
        }

    }
}
