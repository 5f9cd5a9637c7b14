/*
 * Runs the page where a user composes a participation: an optional photo, text in an expandable
 * editor, and a next button whose colors follow whether the view model allows moving on.
 * OnAppearing connects the page to the view model's property changes, to a theme event and to a
 * messaging-center signal that reports readiness; OnDisappearing removes those handlers and clears
 * any translated title and description. A photo reaches the view model in one of two ways: the
 * view model's gallery methods load it directly, or a camera or photo-picker page pushed onto the
 * stack sends it back as a message. Permission checks differ by platform before either path. A tap
 * toggles a server translation of the participation's title and description, and a flag keeps
 * those requests from overlapping.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.BoostTheChange.Utils;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCCreateEvidencePage : BCCreateEvidencePageXaml
    {
        /// <summary>
        /// Image-store service resolved when the page is built. On iOS it is initialized before the
        /// photo action sheet opens and is asked whether the photo library has full authorization.
        /// </summary>
        IImageStoredService ImageStoredService = DependencyService.Get<IImageStoredService>();
        private readonly IBCTranslateService bcTranslateService = DependencyService.Get<IBCTranslateService>();
        /// <summary>
        /// Set while a translation request runs and for half a second after it, so taps in that
        /// window return at once.
        /// </summary>
        private bool isTranslatingParticipation = false;

        public BCCreateEvidencePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Whatever theme the OS switches to, the page re-applies the dark status bar.
        /// </summary>
        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            // Two equal star columns split the progress bar in half; the loop paints column 0
            // white and column 1 in the indicator color. This runs on first appearance only, so
            // returning to the page adds no extra columns.
            ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            for (int i = 0; i < 2; i++)
            {
                var box = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = (i == 1) ? (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"] : (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]
                };

                Grid.SetColumn(box, i);
                ProgressBar.Children.Add(box);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BCRootPage.RootPageInstance.HideBottomMenu();
            statusBarStyleManager.SetDarkTheme();

            // Readiness arrives as a bool sent from Application, and each message recolors the
            // next button through CanGoNext and CheckButton.
            MessagingCenter.Subscribe<Application, bool>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_CAN_GO_NEXT", CanGoNext);

            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            // These two handlers are detached in OnDisappearing, so repeated appearances do not
            // stack them.
            BindingContext.PropertyChanged += IsPublishingPropertyChanged;
            NavigationBar.Title = BindingContext.EditEvidence ? TextResources.bc_edit_participation : TextResources.bc_participate;

            // When the page reappears with an image already held, the photo frame shows in place
            // of the camera prompt, and the prompt's border is hidden.
            if (BindingContext.Image != null)
            {
                FrameImage.IsVisible = true;
                FrameTextCamera.IsVisible = false;
                FrameTextCamera.BorderColor = Color.Transparent;
            }

            // When editing, readiness is evaluated at once, so the button matches the prefilled
            // content before any change.
            if (BindingContext.EditEvidence)
            {
                BindingContext.CanGoNext();
            }
        }

        private void CanGoNext(Application application, bool canGoNext)
        {
            CheckButton(canGoNext);
        }

        protected override void OnDisappearing()
        {
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            BindingContext.PropertyChanged -= IsPublishingPropertyChanged;

            MessagingCenter.Instance.UnsubscribeOnThreadSafe<byte[]>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_CAN_GO_NEXT");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<byte[]>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO_GALLERY");

            base.OnDisappearing();

            // Clearing the translations means the participation shows its original text the next
            // time it is displayed.
            if (BindingContext.ParticipationItem?.TranslatedTitle != null || BindingContext.ParticipationItem?.TranslatedDescription != null)
            {
                BindingContext.ParticipationItem.TranslatedTitle = null;
                BindingContext.ParticipationItem.TranslatedDescription = null;
            }
        }

        private async void SelectImage_Tapped(object sender, EventArgs e)
        {
            // The try covers only code that runs within this call; the main-thread callbacks below
            // run later, outside it.
            try
            {
                string ShowImage = TextResources.bc_observation_choose_photo;
                // Android's sheet gets no cancel button (null), while other platforms show the
                // localized cancel label.
                string Cancel = Device.RuntimePlatform == "Android" ? null : TextResources.cancel;

                if ("iOS" == Device.RuntimePlatform)
                {
                    ImageStoredService.Initialize();
                    await BindingContext.GetStoredImages();
                }

                // The chosen label comes back as a string, and the branches compare it with the
                // same localized texts. A cancel or a dismissed sheet matches neither branch, so
                // nothing happens.
                string result = await AlertUtils.DisplayActionSheet(ShowImage, Cancel, null,
                    TextResources.inet_profile_photo_dialog_take_photo,
                    TextResources.bc_publish_options_choose_photo);

                if (result == TextResources.inet_profile_photo_dialog_take_photo)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Trace of the checks: on Android 33 or higher, only the camera permission
                        // is requested, and if it is denied the next condition is false, so the
                        // result stays false. On iOS, and on Android below 33, the camera
                        // permission and then the write-storage permission must both pass.
                        bool checkPermission = Device.RuntimePlatform == "Android" && PlatformService.AndroidSDKVersion >= 33 ? await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted : false;

                        if (!checkPermission)
                        {
                            checkPermission = (Device.RuntimePlatform == "iOS" || (Device.RuntimePlatform == "Android" && PlatformService.AndroidSDKVersion < 33)) ? await PlatformService.CheckCameraPermission() : false;
                            checkPermission = checkPermission ? await PlatformService.CheckWriteExternalStoragePermissions() : false;
                        }

                        if (checkPermission)
                        {
                            // The subscription is made before the camera page is pushed so the
                            // photo message is not missed; OnPhotoTaken removes it after the first
                            // photo.
                            MessagingCenter.Subscribe<byte[]>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO", OnPhotoTaken);
                            await BindingContext.PushAsync(new BCObservationPhotoPage
                            {
                                BindingContext = new BCObservationPhotoViewModel()
                            });
                        }
                    });
                }
                else if (result == TextResources.bc_publish_options_choose_photo)
                {
                    // On Android the gallery path uses the same permission scheme as the camera
                    // path, without the iOS branch.
                    if(Device.RuntimePlatform == "Android")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            bool checkPermission = Device.RuntimePlatform == "Android" && PlatformService.AndroidSDKVersion >= 33 ? await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted : false;

                            if (!checkPermission)
                            {
                                checkPermission = (Device.RuntimePlatform == "Android" && PlatformService.AndroidSDKVersion < 33) ? await PlatformService.CheckCameraPermission() : false;
                                checkPermission = checkPermission ? await PlatformService.CheckWriteExternalStoragePermissions() : false;
                            }

                            if (checkPermission)
                            {
                                await BindingContext.GetStoredImages();
                                await BindingContext.ImageFromGalleryAsync();

                                if(BindingContext.Image != null)
                                {
                                    FrameImage.IsVisible = true;
                                    FrameTextCamera.IsVisible = false;
                                    FrameTextCamera.BorderColor = Color.Transparent;
                                }
                            }
                        });
                    }
                    else
                    {
                        // With full library access on iOS, the view model picks the image itself.
                        // Otherwise the choose-photo page is pushed, and it returns the image
                        // through the gallery message handled by OnPhotoSelected.
                        bool hasFullAuthorization = ImageStoredService.HasFullAuthorization();

                        if (hasFullAuthorization)
                        {
                            await BindingContext.GetStoredImages();
                            await BindingContext.ImageFromGalleryiOSAsync();

                            if (BindingContext.Image != null)
                            {
                                FrameImage.IsVisible = true;
                                FrameTextCamera.IsVisible = false;
                                FrameTextCamera.BorderColor = Color.Transparent;
                            }
                        }
                        else
                        {
                            MessagingCenter.Subscribe<ImageSource>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO_GALLERY", OnPhotoSelected);

                            await BindingContext.PushAsync(new BCChoosePhotoPage
                            {
                                BindingContext = new BCChoosePhotoViewModel()
                            });
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Both the bytes and the image source are cleared, and the camera prompt comes back with
        /// its white border visible.
        /// </summary>
        private void DeleteImage_Tapped(object sender, EventArgs e)
        {
            BindingContext.ImageBytes = null;
            BindingContext.Image = null;
            FrameImage.IsVisible = false;
            FrameTextCamera.IsVisible = true;
            FrameTextCamera.BorderColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
        }

        private void OnPhotoTaken(byte[] photoBytes)
        {
            // Each FromStream factory opens a new MemoryStream over the same array, so the preview
            // and the view model each have a source that can be reloaded.
            StreamImageSource source = (StreamImageSource)ImageSource.FromStream(() =>
            {
                return new System.IO.MemoryStream(photoBytes);
            });
            SelectedImage.Source = source;

            BindingContext.ImageBytes = photoBytes;
            BindingContext.Image = ImageSource.FromStream(() => { return new System.IO.MemoryStream(photoBytes); });

            FrameImage.IsVisible = true;
            FrameTextCamera.IsVisible = false;

            // Unsubscribing makes the camera subscription one-shot; the next take-photo choice
            // subscribes again.
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<byte[]>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO");
        }

        private void OnPhotoSelected(ImageSource photo)
        {
            BindingContext.Image = photo;
            // The image is converted to bytes so the view model holds both forms, as it does on
            // the camera path.
            BindingContext.ImageBytes = ImageSourceUtils.ImageSourceToBytes(photo);

            FrameImage.IsVisible = true;
            FrameTextCamera.IsVisible = false;

            MessagingCenter.Instance.UnsubscribeOnThreadSafe<byte[]>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO");
        }

        private void ExpandableEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The character-count label is white once the editor has text and returns to the
            // placeholder color when it is emptied.
            if (ExpandableEditor.Text.Length > 0)
            {
                NumberCharsLabel.TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                NumberCharsLabel.TextColor = (Color)Application.Current.Resources["ColorPlaceHolderBoost"];
            }
        }

        /// <summary>
        /// The button is white when moving on is allowed and uses the indicator color when it is
        /// not.
        /// </summary>
        private void CheckButton(bool canGoNext)
        {
            if (canGoNext)
            {
                ButtonNext.TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
                ButtonNext.BorderColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                ButtonNext.TextColor = (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"];
                ButtonNext.BorderColor = (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"];
            }
        }

        /// <summary>
        /// While IsPublishing is true, the whole page ignores input, the right label is disabled,
        /// the back icon turns gray and the button is dimmed. Any other property change asks the
        /// view model to re-evaluate readiness.
        /// </summary>
        private void IsPublishingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsPublishing")
            {
                thisCreateEvidencePage.InputTransparent = BindingContext.IsPublishing;
                NavigationBar.RightLabelEnabled = !BindingContext.IsPublishing;
                NavigationBar.LeftIconImage = BindingContext.IsPublishing ? "ic_back_gray" : "ic_back_bc_white";
                ButtonNext.TextColor = BindingContext.IsPublishing ? (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"] : (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
                ButtonNext.BorderColor = BindingContext.IsPublishing ? (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"] : (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                BindingContext.CanGoNext();
            }
        }

        /// <summary>
        /// Works as a toggle. If either translated field is set, both are cleared and the method
        /// returns. Otherwise the title and description fields of the item's ContentId are
        /// requested with the type "PARTICIPATION".
        /// </summary>
        private async void TranslateTitleAndDescriptionParticipationTapped(object sender, EventArgs e)
        {
            if (isTranslatingParticipation)
            {
                return;
            }

            try
            {
                isTranslatingParticipation = true;

                if (BindingContext.ParticipationItem?.TranslatedTitle != null || BindingContext.ParticipationItem?.TranslatedDescription != null)
                {
                    BindingContext.ParticipationItem.TranslatedTitle = null;
                    BindingContext.ParticipationItem.TranslatedDescription = null;
                    return;
                }

                BCTranslationResponse response = await bcTranslateService.PostTranslation(BindingContext.ParticipationItem.ContentId, "PARTICIPATION", new string[] { "title", "description" });

                if (response != null)
                {
                    // FirstOrDefault picks the entry whose Field matches. If none matches, the
                    // null-conditional yields null, and that text stays untranslated.
                    BindingContext.ParticipationItem.TranslatedTitle = response.TranslatedFields.FirstOrDefault(tf => tf.Field == "title")?.TranslatedValue.Value;
                    BindingContext.ParticipationItem.TranslatedDescription = response.TranslatedFields.FirstOrDefault(tf => tf.Field == "description")?.TranslatedValue.Value;
                }
            }
            catch (Exception)
            {
                // A failed request leaves the text it already had.
            }
            finally
            {
                // The delay also runs after the clear path's return, so the flag stays set for 500
                // ms and a quick double tap cannot clear the translations and request them again.
                await Task.Delay(500);
                isTranslatingParticipation = false;
            }
        }
    }
}
