/*
 * Shows a modal captcha page and hands the user's solution back to an awaiting caller. The static
 * entry point builds the page with a fresh view model, pushes it modally inside a navigation page,
 * awaits a task backed by a TaskCompletionSource, then pops the modal. When the page appears, it
 * asks the view model whether the user has exceeded the allowed attempts and shows either the
 * JCaptcha or the ReCaptcha form. The send button or the ReCaptcha callback then completes that
 * task.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Comun.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaptchaPage
    {
        #region methods

        #region -- public --

        public static async Task<CaptchaSolution> RequestCaptchaSolution()
        {
            var captchaPage = new CaptchaPage { BindingContext = new CaptchaViewModel() };
            var page = new CustomNavigationPage(captchaPage);
            if (Device.RuntimePlatform.Equals("iOS")) {
                await Task.Delay(600);
            }
            await Application.Current.MainPage.Navigation.PushModalAsync(page);
            // Completes only when a JCaptcha answer is sent or the ReCaptcha callback fires, so
            // the modal stays open until then.
            var captcha = await captchaPage.GetCaptchaResponse();
            await Application.Current.MainPage.Navigation.PopModalAsync();
            return captcha;
        }

        #endregion

        #region -- private --

        private TaskCompletionSource<CaptchaSolution> taskCompletionSource;

        private Task<CaptchaSolution> GetCaptchaResponse()
        {
            // Each call replaces the source, and any earlier one is left uncompleted.
            taskCompletionSource = new TaskCompletionSource<CaptchaSolution>();
            return taskCompletionSource.Task;
        }

        private CaptchaPage()
        {
            InitializeComponent();
            // Keeps the web view as wide as the page on every resize.
            SizeChanged += (sender, e) => ReCaptchaWebView.WidthRequest = Width;
            JCaptchaReloadTapGestureRecognizer.Tapped += (sender, e) => BindingContext.ShowJCaptcha();
            JCaptchaSendResponseButton.Clicked += (sender, e) => SendJCaptchaResponse();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // When attempts are not exceeded, no captcha form is chosen and the header shows the
            // no-auth description instead.
            if (await BindingContext.UserExceedsAttempts()) {
                ShowCaptcha(BindingContext.GetCaptchaType());
            }
            else {
                HeaderLabel.Text = TextResources.popup_description_noAuthError;
            }
        }

        private void ShowCaptcha(CaptchaType captchaType)
        {
            // Both forms are hidden first so only the one picked below shows; an unlisted type
            // leaves both hidden.
            BindingContext.JCaptchaVisible = false;
            BindingContext.ReCaptchaVisible = false;
            HeaderLabel.Text = TextResources.captcha_intro_text;
            switch (captchaType) {
                case CaptchaType.JCaptcha: BindingContext.ShowJCaptcha();
                    break;
                case CaptchaType.ReCaptcha: BindingContext.ShowRecaptcha(OnReCaptchaResponseCompleted);
                    break;
                default:
                    break;
            }
        }

        private void SendJCaptchaResponse()
        {
            // TrySetResult ignores clicks after the first result, and the null check skips clicks
            // made before GetCaptchaResponse created the source.
            taskCompletionSource?.TrySetResult(BindingContext.GetJCaptchaSolution());
        }

        private void OnReCaptchaResponseCompleted(CaptchaSolution captchaSolution)
        {
            taskCompletionSource.SetResult(captchaSolution);
        }

        protected override bool OnBackButtonPressed()
        {
            // Closes the app through the platform service rather than popping the modal.
            PlatformService.CloseApp();
            return base.OnBackButtonPressed();
        }

        #endregion

        #endregion
    }
}
