using System;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The first-run onboarding slides; the close button goes on to the app.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoardingPage : OnBoardingPageXaml
    {
        public OnBoardingPage()
        {
            InitializeComponent();
        }

        void OnCloseClicked(object sender, EventArgs e)
        {
            App.CurrentApp.GoToRootAsync(modal: true).ConfigureAwait(false);
        }
    }
}
