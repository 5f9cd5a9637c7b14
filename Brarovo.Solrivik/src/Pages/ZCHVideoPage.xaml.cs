/*
 * Video page that, on its first appearance, subscribes to the view model's stop request and then
 * initializes the model; a stop request halts the player.
 */
using System;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZCHVideoPage : ZCHVideoPageXaml
    {
        public ZCHVideoPage()
        {
            InitializeComponent();
        }

        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            // Subscribing before InitializeAsync means a stop request raised during initialization
            // is already handled.
            BindingContext.StopVideoRequested += OnStopVideoRequested;
            await BindingContext.InitializeAsync();
        }

        /// <summary>
        /// The intro video stops before the challenge home is shown.
        /// </summary>
        private void OnStopVideoRequested(object sender, EventArgs e)
        {
            VideoPlayer.IsPlaying = false;
        }
    }
}
