using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSImageGalleryPage : WSImageGalleryPageXaml
    {
        private TaskCompletionSource<ObservableCollection<GalleryImage>> _taskCompletionSource;

        public WSImageGalleryPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            OnSizeChanged(null, null);
            InstructionsLabel.Source = GetWebViewSource();
            BindingContext.CropView = CropView;
            BindingContext.Init();

            WSRootPage.ConfigureNavigationBarActions(BindingContext.Navigation, new NavigationBarConfiguration(WeShareNavigationBar.NavigationAction.CustomBack,
                                                                                                               WeShareNavigationBar.NavigationAction.None,
                                                                                                               WeShareNavigationBar.NavigationAction.None)
            {
                Title = Title,
                LeftCommand = new Command(() =>
                {
                    OnBackButtonTapped(null, null);
                })
            });

            SizeChanged += OnSizeChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            SizeChanged -= OnSizeChanged;
        }

        private WebViewSource GetWebViewSource()
        {
            return new HtmlWebViewSource()
            {
                Html = $"<html><head><style type=\"text/css\">@font-face {{font-family: NotoSansFont;src: url(\"NotoSans.ttf\")}}body {{font-family: NotoSansFont;font-size: medium;text-align: center;}}</style></head><body>"
                           + $"<p>{TextResources.tda_pantalla_myAdvertisementsDetail_images_info1}"
                           + $" <img src=\"icon_main_black.png\" style=\"width: 8px; height: 11px;\"/> "
                           + $"{TextResources.tda_pantalla_myAdvertisementsDetail_images_info2}</p></body></html>",
                BaseUrl = Xamarin.Forms.DependencyService.Get<Brarovo.Solrivik.Comun.Services.IPlatformService>().GetResourcesBasePath()
            };
        }

        private void OnBackButtonTapped(object sender, EventArgs e)
        {
            if (_taskCompletionSource != null)
            {
                _taskCompletionSource.SetResult(BindingContext.Images);
                _taskCompletionSource = null;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            OnBackButtonTapped(null, null);
            return true;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            InstructionsLabel.WidthRequest = Width;
            InstructionsLabel.HeightRequest = 60;
            CropView.NeedsRedraw = true;
        }

        private Task<ObservableCollection<GalleryImage>> GetImages()
        {
            _taskCompletionSource = new TaskCompletionSource<ObservableCollection<GalleryImage>>();
            return _taskCompletionSource.Task;
        }

        public async static Task<ObservableCollection<GalleryImage>> EditImages(INavigation navigation, ObservableCollection<GalleryImage> images, int tappedImage = -1)
        {
            var page = new WSImageGalleryPage
            {
                BindingContext = new TBAdvertisementImageGalleryViewModel
                {
                    Images = images,
                    TappedImage = tappedImage,
                    Navigation = navigation
                }
            };

            await navigation.PushAsync(page);
            var editedImages = await page.GetImages();
            await navigation.PopAsync();

            return editedImages;
        }
    }
}
