using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    /// <summary>
    /// A trip tapped on the express map: its route, driver and seats, and the checkbox that adds
    /// it to (or takes it from) the trips to request.
    /// </summary>
    public partial class WSExpressTripPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public WSExpressTripPopupPage()
        {
            InitializeComponent();
            CloseImage.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnCloseTapped) });
        }

        private async void OnCloseTapped()
        {
            await Navigation.PopPopupAsync();
        }
    }
}
