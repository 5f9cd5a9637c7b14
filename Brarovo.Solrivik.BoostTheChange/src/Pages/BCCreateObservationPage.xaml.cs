/*
 * Runs the screen where an observation is created, joined or edited. It wires the four chip lists,
 * draws a step indicator, adapts labels and visibility to the view model's mode, and lets the user
 * attach a photo. OnAppearing attaches the theme, property-changed and can-go-next handlers, and
 * OnDisappearing detaches the two event handlers. Photos come either straight from view model
 * gallery calls or from a pushed camera or picker page, for which a message subscription is made
 * first. Either route stores the image on the view model and swaps the camera placeholder for the
 * image frame. Button colours follow the can-go-next message and the view model's IsPublishing
 * flag.
 */
using System;
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using Brarovo.Solrivik.BoostTheChange.Utils;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCCreateObservationPage : BCCreateObservationPageXaml
    {
        /// <summary>
        /// Set by the caller at construction. OnFirstAppearing reads it to size the step indicator
        /// and, outside edit mode, copies it to the view model.
        /// </summary>
        private bool joinObservation = false;

        /// <summary>
        /// Resolved from DependencyService once per page. Used only on iOS, to prepare stored
        /// images before the action sheet and to check for full photo library authorization.
        /// </summary>
        private readonly Comun.Services.IImageStoredService ImageStoredService = DependencyService.Get<Comun.Services.IImageStoredService>();

        public BCCreateObservationPage(bool joinObservation)
        {
            // The named layouts used below are created by InitializeComponent, so it has to run
            // before them.
            InitializeComponent();
            // The chips of the four lists are built by the templates in the page's other parts.
            BindableLayout.SetItemTemplate(SubCategoryPageItemLayout, SubCategoryItemTemplate);
            BindableLayout.SetItemTemplate(WhenCategoryPageItemLayout, CreateWhenSubCategoryTemplate());
            BindableLayout.SetItemTemplate(WhereCategoryPageItemLayout, CreateWhereSubCategoryTemplate());
            BindableLayout.SetItemTemplate(WhoCategoryPageItemLayout, CreateSubCategoryTemplate());
            this.joinObservation = joinObservation;
        }

        /// <summary>
        /// The reported theme value is ignored; any theme change just re-applies the dark status
        /// bar style.
        /// </summary>
        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            // Edit mode has no step indicator. Zero height and margin remove its space, and the
            // photo label takes a 45-point top margin instead.
            if (BindingContext.EditObservation)
            {
                ProgressBar.HeightRequest = 0;
                    ProgressBar.Margin = new Thickness(0, 0, 0, 0);
                    ObservationPhotoLabel.Margin = new Thickness(20, 45, 20, 0);
            }
            else
            {
                if (joinObservation)
                {
                    // The join flag reaches the view model only on this path, so in edit mode
                    // JoinObservation keeps whatever value it already had.
                    BindingContext.JoinObservation = joinObservation;
                    // Three star columns share the width equally, one per segment.
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    // For i = 0, 1, 2 the colours come out white, white, indicator, so only the
                    // third segment uses ColorIndicatorBoostTheChange.
                    for (int i = 0; i < 3; i++)
                    {
                        BoxView boxView = new BoxView
                        {
                            HeightRequest = 1,
                            BackgroundColor = i == 2 ?(Color)Application.Current.Resources["ColorIndicatorBoostTheChange"] : (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]
                        };
                        Grid.SetColumn(boxView, i);
                        ProgressBar.Children.Add(boxView);
                    }
                }
                else
                {
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    // For i = 0 to 3 this gives white, white, indicator, indicator across four
                    // equal columns.
                    for (int i = 0; i < 4; i++)
                    {
                        BoxView boxView = new BoxView
                        {
                            HeightRequest = 1,
                            BackgroundColor = i == 2 || i == 3 ? (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"] : (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]
                        };
                        Grid.SetColumn(boxView, i);
                        ProgressBar.Children.Add(boxView);
                    }
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not just the first, so the menu is hidden again after
            // returning from a pushed photo page.
            BCRootPage.RootPageInstance.HideBottomMenu();
            statusBarStyleManager.SetDarkTheme();

            // The message carries a bool that only recolours ButtonNext, through CanGoNext and
            // CheckButton.
            MessagingCenter.Subscribe<Application, bool>(this, Constants.Messages.BOOST_THE_CHANGE_CAN_GO_NEXT, CanGoNext);

            // Event handlers attached here are removed in OnDisappearing. Without that pairing,
            // each return to the page would add another copy of each handler.
            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;

            BindingContext.PropertyChanged += IsPublishingPropertyChanged;

            // There are three modes: a main observation (join or edit), an observation summary, or
            // a new observation. The first two hide the subcategory chooser and give the When
            // label a 24-point top margin.
            if (BindingContext.MainObservation != null)
            {
                // Joining shows the summary with a group or observation hint chosen by HasGroup.
                // Editing instead starts with the image frame visible and the camera placeholder
                // hidden with no border.
                if (!BindingContext.EditObservation)
                {
                    SummaryGrid.IsVisible = true;
                    InfoLabel.Text = BindingContext.MainObservation.HasGroup ? TextResources.bc_create_observation_join_group : TextResources.bc_create_observation_join_observation;
                }
                else
                {
                    FrameImage.IsVisible = true;
                    FrameTextCamera.IsVisible = false;
                    FrameTextCamera.BorderColor = Color.Transparent;
                }

                ChooseSubcategoryLabel.IsVisible = false;
                SubCategoryPageItemLayout.IsVisible = false;
                ChooseWhenLabel.Margin = new Thickness(0, 24, 0, 20);
                NavigationBar.Title = TextResources.bc_observation_title;
            }
            else if (BindingContext.ObservationSummary != null)
            {
                SummaryGrid.IsVisible = true;
                InfoLabel.Text = BindingContext.ObservationSummary.HasGroup ? TextResources.bc_create_observation_join_group : TextResources.bc_create_observation_join_observation;
                ChooseSubcategoryLabel.IsVisible = false;
                SubCategoryPageItemLayout.IsVisible = false;
                ChooseWhenLabel.Margin = new Thickness(0, 24, 0, 20);
                NavigationBar.Title = TextResources.bc_observation_title;
            }
            else
            {
                NavigationBar.Title = TextResources.bc_add_observation;
            }
            
            // The title set here is what shows. Edit mode gives bc_edit_observation, a set
            // MainObservation gives bc_add_observation, and anything else gives
            // bc_observation_title; for example, joining without editing shows bc_add_observation.
            NavigationBar.Title = BindingContext.EditObservation ? TextResources.bc_edit_observation : BindingContext.MainObservation != null ? TextResources.bc_add_observation : TextResources.bc_observation_title;
            // The same button saves in edit mode and advances otherwise; only its upper-cased text
            // is set here.
            ButtonNext.Text = BindingContext.EditObservation ? TextResources.save.ToUpper() : TextResources.action_next.ToUpper();
        }

        private void CanGoNext(Application application, bool canGoNext)
        {
            // The sender is ignored. CheckButton still uses the indicator colour while publishing,
            // whatever the flag says.
            CheckButton(canGoNext);
        }

        protected override void OnDisappearing()
        {
            // Stops a hidden page from reacting to theme changes and to publishing state.
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            BindingContext.PropertyChanged -= IsPublishingPropertyChanged;

            MessagingCenter.Instance.UnsubscribeOnThreadSafe<byte[]>(this, Constants.Messages.BOOST_THE_CHANGE_CAN_GO_NEXT);
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<byte[]>(this, Constants.Messages.BOOST_THE_CHANGE_SEND_PHOTO_GALLERY);
            base.OnDisappearing();
        }

        private async void SelectImage_Tapped(object sender, EventArgs e)
        {
            // An exception thrown in the awaited steps of this method is caught, and the handler
            // ends with no message.
            try
            {
                string displayActionSheetCancel = null;
                String displayActionSheetTitle;
                // Android's sheet gets no cancel button, while other platforms show a localized
                // cancel. The title is the same on both.
                if (Device.RuntimePlatform == "Android")
                {
                    displayActionSheetTitle = TextResources.bc_observation_choose_photo;
                    displayActionSheetCancel = null;
                }
                else
                {
                    displayActionSheetTitle = TextResources.bc_observation_choose_photo;
                    displayActionSheetCancel = TextResources.cancel;
                }

                // On iOS the stored-image service is prepared and stored images are loaded before
                // the sheet opens.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    ImageStoredService.Initialize();
                    await BindingContext.GetStoredImages();
                }

                string action = await AlertUtils.DisplayActionSheet(displayActionSheetTitle, displayActionSheetCancel, null,
                TextResources.inet_profile_photo_dialog_take_photo, TextResources.bc_publish_options_choose_photo);

                // The sheet returns the tapped option's text, so choices are matched against the
                // same localized strings. A cancel or dismissal matches neither and does nothing.
                if (action == TextResources.inet_profile_photo_dialog_take_photo)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Android 33 and later asks for the camera through Xamarin.Essentials;
                        // older Android and iOS use PlatformService. On Android 33 with the camera
                        // denied, the flag stays false, the inner checks are skipped and nothing
                        // opens. On Android 30 the flag starts false, then CheckCameraPermission
                        // and CheckWriteExternalStoragePermissions must both pass.
                        bool canExecute = Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion >= 33;
                        if (canExecute)
                        {
                            canExecute = await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted;
                        }

                        if (!canExecute)
                        {
                            if (Device.RuntimePlatform == Device.iOS || (Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion < 33))
                            {
                                canExecute = await PlatformService.CheckCameraPermission();
                            }
                            if (canExecute)
                            {
                                canExecute = await PlatformService.CheckWriteExternalStoragePermissions();
                            }
                        }

                        if (canExecute)
                        {
                            // The subscription is made before the push, so OnPhotoTaken is
                            // registered before the photo page opens. OnPhotoTaken removes it
                            // after one photo.
                            MessagingCenter.Subscribe<byte[]>(this, Constants.Messages.BOOST_THE_CHANGE_SEND_PHOTO, OnPhotoTaken);
                            await BindingContext.PushAsync(new BCObservationPhotoPage
                            {
                                BindingContext = new BCObservationPhotoViewModel()
                            });
                        }
                    });
                }
                else if (action == TextResources.bc_publish_options_choose_photo)
                {
                    // Android reads the gallery through the view model after permission checks.
                    // Other platforms read the library directly when fully authorized, or fall
                    // back to a picker page.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // This is the same gate as for the camera, without the iOS branch,
                            // since only Android reaches here.
                            bool canExecute = Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion >= 33;
                            if (canExecute)
                            {
                                canExecute = await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted;
                            }
                            if (!canExecute)
                            {
                                if (Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion < 33)
                                {
                                    canExecute = await PlatformService.CheckCameraPermission();
                                }
                                if (canExecute)
                                {
                                    canExecute = await PlatformService.CheckWriteExternalStoragePermissions();
                                }
                            }

                            if (canExecute)
                            {
                                await BindingContext.GetStoredImages();
                                await BindingContext.ImageFromGalleryAsync();

                                // The image frame replaces the placeholder only if Image is set
                                // after the gallery call; otherwise the placeholder stays.
                                if (BindingContext.Image != null)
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
                        // Without full authorization the user picks in BCChoosePhotoPage. The
                        // subscription made first routes the gallery message's ImageSource to
                        // OnPhotoSelected.
                        if (ImageStoredService.HasFullAuthorization())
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
                            MessagingCenter.Subscribe<ImageSource>(this, Constants.Messages.BOOST_THE_CHANGE_SEND_PHOTO_GALLERY, OnPhotoSelected);
                            await BindingContext.PushAsync(new BCChoosePhotoPage
                            {
                                BindingContext = new BCChoosePhotoViewModel()
                            });
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        private void DeleteImage_Tapped(object sender, EventArgs e)
        {
            // Both the bytes and the ImageSource are cleared. The white border restored below was
            // made transparent when an image was shown.
            BindingContext.ImageBytes = null;
            BindingContext.Image = null;
            FrameImage.IsVisible = false;
            FrameTextCamera.IsVisible = true;
            FrameTextCamera.BorderColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
        }

        private void OnPhotoTaken(byte[] photoBytes)
        {
            // Each factory returns a new MemoryStream over the same array, so every load of either
            // source reads from position 0.
            StreamImageSource photoSource = (StreamImageSource)ImageSource.FromStream(() =>
            {
                return new MemoryStream(photoBytes);
            });

            SelectedImage.Source = photoSource;
            BindingContext.ImageBytes = photoBytes;
            BindingContext.Image = ImageSource.FromStream(() =>
            {
                return new MemoryStream(photoBytes);
            });
            FrameImage.IsVisible = true;
            FrameTextCamera.IsVisible = false;

            // Dropping the subscription after one photo means the next camera tap subscribes again
            // without stacking a second handler.
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<byte[]>(this, Constants.Messages.BOOST_THE_CHANGE_SEND_PHOTO);
        }

        private void OnPhotoSelected(ImageSource photo)
        {
            BindingContext.Image = photo;
            // The view model keeps both forms: the ImageSource for display and a byte array
            // converted from it.
            BindingContext.ImageBytes = ImageSourceUtils.ImageSourceToBytes(photo);
            FrameImage.IsVisible = true;
            FrameTextCamera.IsVisible = false;

            MessagingCenter.Instance.UnsubscribeOnThreadSafe<byte[]>(this, Constants.Messages.BOOST_THE_CHANGE_SEND_PHOTO);
        }

        private void ExpandableEditor_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // The counter label turns white once any text is entered, and goes back to the
            // placeholder colour when the editor is emptied.
            if (ExpandableEditor.Text.Length > 0)
            {
                NumberCharsLabel.TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                NumberCharsLabel.TextColor = (Color)Application.Current.Resources["ColorPlaceHolderBoost"];
            }
        }

        private void IsPublishingPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes are ignored.
            if (e.PropertyName == nameof(BCCreateObservationViewModel.IsPublishing))
            {
                // While publishing, the page ignores touches, the right label is disabled, the
                // back icon turns gray and the button takes the indicator colour. When publishing
                // ends, all four are reversed, and CheckButton(true) makes the button white.
                CheckButton(!BindingContext.IsPublishing);
                thisCreateObservationPage.InputTransparent = BindingContext.IsPublishing;
                NavigationBar.RightLabelEnabled = !BindingContext.IsPublishing ? true : false;
                NavigationBar.LeftIconImage = BindingContext.IsPublishing ? "ic_back_gray" : "ic_back_bc_white";
            }
        }

        private void CheckButton(bool canGoNext)
        {
            // Only colours change here. White needs both a true flag and no publishing in
            // progress; for example, true during publishing still gives the indicator colour.
            if (canGoNext && !BindingContext.IsPublishing)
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
    }
}
