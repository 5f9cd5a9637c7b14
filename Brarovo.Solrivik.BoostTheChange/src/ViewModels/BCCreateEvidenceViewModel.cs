/*
 * Drives a screen where the user picks an image, writes a description and then publishes a new
 * evidence entry or edits an existing one under a participation. The Description, ImageBytes and
 * Image setters each call CanGoNext, which sets CanContinue and broadcasts the same flag through
 * MessagingCenter. The gallery methods fill ImageBytes and Image together.
 * NextButtonCommandHandler reads that state, uploads the image only when sendImage is set, and
 * retries the post or edit call. On success it either pops back (edit) or pushes a finish page
 * (create). The sendImage, isPublished and IsPublishing fields carry state between the
 * constructor, the setters and the publish handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Factory;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Model.Participation;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCCreateEvidenceViewModel : BCBaseViewModel
    {

        /// <summary>
        /// Each service is resolved from DependencyService once per view model instance, when its
        /// field initializer runs.
        /// </summary>
        private readonly IAmandaImageService amandaService = DependencyService.Get<IAmandaImageService>();
        private readonly IPlatformService platformService = DependencyService.Get<IPlatformService>();
        private readonly IPicturePickerService picturePickerService = DependencyService.Get<IPicturePickerService>();
        private readonly IImageStoredService imageStoredService = DependencyService.Get<IImageStoredService>();
        private readonly IBCParticipationService participationService = DependencyService.Get<IBCParticipationService>();

        private int maxLengthEditor = 500;
        /// <summary>
        /// Set by the constructor in create mode and by the ImageBytes setter. While it is false,
        /// publishing skips the upload and reuses EvidenceItem.ImageAssetId.
        /// </summary>
        private bool sendImage = false;
        /// <summary>
        /// Becomes true only after a successful post or edit. The finally block then leaves
        /// IsPublishing true, so the button stays blocked while navigation happens.
        /// </summary>
        private bool isPublished = false;
        private string projectId;
        private string evidenceToEditId;
        private string subcategoryId;
        private ImageSource userGalleryImageSource;

        public int MaxLengthEditor
        {
            get { return maxLengthEditor; }
            set { SetProperty(ref maxLengthEditor, value); }
        }

        public ImageSource UserGalleryImageSource
        {
            get { return userGalleryImageSource; }
            set { SetProperty(ref userGalleryImageSource, value); }
        }

        private string description;
        public string Description
        {
            get => description;
            set
            {
                SetProperty(ref description, value);
                // Builds the counter against a fixed limit of 500, not against MaxLengthEditor. A
                // 42-character description gives "42/500".
                DescriptionChars = $"{description?.Length}/{500}";
                CanGoNext();
            }
        }

        private string descriptionChars = $"0/{500}";
        public string DescriptionChars
        {
            get => descriptionChars;
            set
            {
                SetProperty(ref descriptionChars, value);
            }
        }

        private CategoryItem selectedCategory;
        public CategoryItem SelectedCategory
        {
            get => selectedCategory;
            set => SetProperty(ref selectedCategory, value);
        }

        private byte[] imageBytes;
        public byte[] ImageBytes
        {
            get => imageBytes;
            set
            {
                // A cleared image or a newly picked image flags sendImage here, so the new image
                // is uploaded in edit mode too.
                if (value == null || value != imageBytes)
                {
                    sendImage = true;
                }
                SetProperty(ref imageBytes, value);
                CanGoNext();
            }
        }

        private ImageSource image;
        public ImageSource Image
        {
            get => image;
            set
            {
                SetProperty(ref image, value);
                CanGoNext();
            }
        }

        private bool canContinue;
        public bool CanContinue
        {
            get => canContinue;
            set => SetProperty(ref canContinue, value);
        }

        private BCParticipationItem participationItem;
        public BCParticipationItem ParticipationItem
        {
            get => participationItem;
            set => SetProperty(ref participationItem, value);
        }

        private bool isPublishing;
        public bool IsPublishing
        {
            get => isPublishing;
            set => SetProperty(ref isPublishing, value);
        }

        private bool editEvidence;
        public bool EditEvidence
        {
            get => editEvidence;
            set => SetProperty(ref editEvidence, value);
        }

        private BCEvidenceItem evidenceItem;
        public BCEvidenceItem EvidenceItem
        {
            get => evidenceItem;
            set => SetProperty(ref evidenceItem, value);
        }

        public ICommand NextButtonCommand { get; }
        public ICommand CancelButtonCommand { get; }


        /// <summary>
        /// projectItem and its SubCategoryItem are dereferenced here, so both must be non-null.
        /// evidence is only read in edit mode.
        /// </summary>
        public BCCreateEvidenceViewModel(BCParticipationItem participationItem, BCProjectItem projectItem, bool editEvidence, BCEvidenceItem evidence = null)
        {
            ParticipationItem = participationItem;
            SelectedCategory = projectItem.SelectedCategory;
            // These ids are copied now because the publish handler uses them later for categories
            // and analytics paths.
            subcategoryId = projectItem.SubCategoryItem.SubCategoryId;
            projectId = projectItem.ContentId;
            EditEvidence = editEvidence;

            // The lambdas discard the handler results. NextButtonCommandHandler is async void, so
            // the command returns before publishing finishes.
            NextButtonCommand = new Command(() => NextButtonCommandHandler());
            CancelButtonCommand = new Command(() => CancelButtonCommandHandler());
            EvidenceItem = evidence;

            // In edit mode the existing description and remote image are shown, and sendImage
            // stays false so the stored image is reused unless ImageBytes is later set.
            if (editEvidence && evidence != null)
            {
                this.Description = evidence.Description;
                this.Image = evidence.ImageUrl;
                this.evidenceToEditId = evidence.ContentId;
            }
            else
            {
                this.sendImage = true;
            }
        }

        private void CancelButtonCommandHandler()
        {
            // goBackup is handed to the popup as its action, so the pop to the last subprocess
            // page only happens if the popup invokes it.
            Action goBackup = async () =>
            {
                await BCRootPage.RootPageInstance.PopToLastSubprocessPage(true);
            };

            BCPopupUtils.ActionOrCancelPopup(this.Navigation, goBackup, SelectedCategory.PopUpImage, TextResources.bc_popup, TextResources._continue.ToUpper(), TextResources.bc_give_up.ToUpper());
        }

        private async void NextButtonCommandHandler()
        {
            // IsPublishing guards against a second tap starting a parallel publish while the first
            // is still in flight.
            if (CanContinue && !IsPublishing)
            {
                try
                {
                    IsPublishing = true;

                    // The user name comes from the in-memory user service first. If that is null
                    // or empty, it falls back to the copy kept in secure storage.
                    var userName = Facades.Get<IInetGecoUserService>().OwnUser?.UserName;
                    if (userName.IsNullOrEmpty())
                        userName = (await SecureStorageServiceUtil.GetGecoDataAsync("inet-geco-user-data")).UserName;

                    // The parent category's subcategory goes first and the project's own
                    // subcategory second. Null or empty ids are skipped, so the array may hold
                    // zero, one or two entries.
                    var subCategories = new List<string>();
                    if (SelectedCategory?.CategoryParent?.SubCategoryId?.IsNotNullOrEmpty() == true)
                        subCategories.Add(SelectedCategory?.CategoryParent?.SubCategoryId);
                    if (subcategoryId.IsNotNullOrEmpty()) subCategories.Add(subcategoryId);

                    string imageUrl = null;
                    // With sendImage false (edit mode with no new pick), no upload happens and
                    // imageUrl stays null.
                    if (this.sendImage)
                    {
                        imageUrl = await amandaService.CreateImage(ImageBytes);
                    }

                    // The ImageUrl initializer falls back to the existing asset id when no upload
                    // happened. The locale is rewritten with underscores, so "es-ES" becomes
                    // "es_ES".
                    var evidence = new BCEvidence
                    {
                        ParentParticipationId = ParticipationItem.ContentId,
                        ImageUrl = imageUrl ?? EvidenceItem.ImageAssetId,
                        Language = LocalizeService.GetLocale().Replace('-', '_'),
                        Author = userName,
                        Description = this.Description,
                        Categories = subCategories.ToArray(),
                    };

                    BCEvidenceResponse response = null;

                    // The loop allows up to five calls (i = 0 to 4) and stops at the first
                    // non-null response. Each null result is followed by a 150 ms wait, so five
                    // failures add 750 ms before giving up.
                    for (int i = 0; response == null && i <= 4; i++)
                    {
                        if (EditEvidence)
                        {
                            response = await participationService.EditEvidence(evidenceToEditId, evidence);
                        }
                        else
                        {
                            response = await participationService.PostEvidence(evidence);
                        }

                        if (response == null) await Task.Delay(150);
                    }

                    if (response != null)
                    {
                        isPublished = true;
                        if (EditEvidence)
                        {
                            // The analytics path embeds the project, participation and returned
                            // evidence ids. The create branch uses "create" in place of "update".
                            PageTrackFactory.SetAnalyticsPageView($"/btc/{projectId}/project/detail/participate/detail/{ParticipationItem.ContentId}/evidence/update/{response.ContentId}", "BoostTheChange: Update Evidence");
                            // The shared EvidenceItem is updated in place with the new description
                            // and the server-returned image URL, so whatever holds that object
                            // sees the edit.
                            EvidenceItem.Description = this.Description;
                            EvidenceItem.ImageUrl = response.ImageUrl;
                            await Task.Delay(1000);
                            BCRootPage.RootPageInstance.PopToLastSubprocessPage(false);
                        }
                        else
                        {
                            PageTrackFactory.SetAnalyticsPageView($"/btc/{projectId}/project/detail/participate/detail/{ParticipationItem.ContentId}/evidence/create/{response.ContentId}", "BoostTheChange: Create Evidence");
                            // In create mode the finish page gets the category's border image and
                            // the participation-finish text, with an empty second line.
                            await this.Navigation.PushAsync(new BCFinishPage(false)
                            {
                                BindingContext = new BCFinishViewModel()
                                {
                                    FirstText = TextResources.bc_participation_finish,
                                    SecondText = string.Empty,
                                    Image = SelectedCategory.BorderImage
                                }
                            });
                        }
                    }
                    else
                    {
                        // Reached when all five attempts returned null. It shows the same error
                        // popup as the exception path.
                        BCPopupUtils.ActionOrCancelPopup(this.Navigation, null, SelectedCategory?.PopUpImage, TextResources.inet_form_popup_error, string.Empty, string.Empty);
                    }
                }
                catch (Exception e)
                {
                    log.WriteLine(e);
                    BCPopupUtils.ActionOrCancelPopup(this.Navigation, null, SelectedCategory?.PopUpImage, TextResources.inet_form_popup_error, string.Empty, string.Empty);
                }
                finally
                {
                    // Runs on success, failure and exception alike. IsPublishing is reset only
                    // when nothing was published, which re-enables the button for another try.
                    await Task.Delay(500);
                    if (!isPublished) IsPublishing = false;
                }

            }
        }

        /// <summary>
        /// A description of only whitespace always blocks. In create mode a picked image
        /// (ImageBytes) is also required. In edit mode the existing remote Image is enough, even if
        /// no bytes were picked.
        /// </summary>
        public void CanGoNext()
        {
            if (string.IsNullOrWhiteSpace(Description)
                || (!EditEvidence && ImageBytes == null)
                || (EditEvidence && ImageBytes == null && Image == null))
            {
                // Listeners subscribed on Application.Current get the same value assigned to
                // CanContinue.
                MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_BOOST_THE_CHANGE_CAN_GO_NEXT", false);
                CanContinue = false;
            }
            else
            {
                MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_BOOST_THE_CHANGE_CAN_GO_NEXT", true);
                CanContinue = true;
            }
        }

        public async Task GetStoredImages()
        {
            // On Android API 33 or later, the read-media permission is requested. On other
            // platforms, read-external-storage permission is checked. A denial returns without
            // touching UserGalleryImageSource or IsBusy.
            if (Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion >= 33)
            {
                ICustomPermission readMediaPermission = DependencyService.Get<IReadMediaPermission>();
                var result = await readMediaPermission.RequestAsync();
                if (result != PermissionStatus.Granted)
                    return;
            }
            else if (!await this.platformService.CheckReadExternalStoragePermissions())
            {
                return;
            }

            try
            {
                IsBusy = true;

                // iOS uses the parameterless Initialize, while every other platform passes true.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    imageStoredService.Initialize();
                }
                else
                {
                    imageStoredService.Initialize(true);
                }

                // At most one image is requested, from offset 0. A null or empty result sets
                // UserGalleryImageSource to null.
                var result = await imageStoredService.GetImagesAsync(0, 1);
                UserGalleryImageSource = result == null ? null : result.FirstOrDefault()?.Source;

                IsBusy = false;
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                // IsBusy is reset on both paths, so a failing service call does not leave the busy
                // indicator on.
                IsBusy = false;
            }

        }

        public async Task ImageFromGalleryAsync()
        {
            // On Android 33+, the picker runs only after the read-media permission is granted. A
            // denial there makes both branch conditions false, because the second branch requires
            // SDK below 33, so nothing is picked.
            if (Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion >= 33
                    && await ((IReadMediaPermission)DependencyService.Get<IReadMediaPermission>()).RequestAsync() == PermissionStatus.Granted)
            {
                byte[] imageAsBytes = null;
                var resultList = await picturePickerService.GetImageStreamsAsync(1);
                if (resultList != null && resultList.Any() && resultList.FirstOrDefault() != null)
                {
                    // ImageBytes is set before Image. The ImageBytes setter flags sendImage, and
                    // both setters re-run CanGoNext.
                    ImageBytes = imageAsBytes = resultList.ElementAt(0);
                    // The factory opens a fresh MemoryStream over the captured bytes each time the
                    // image source is read, so the source can be loaded more than once.
                    Image = ImageSource.FromStream(() => new System.IO.MemoryStream(imageAsBytes));
                }
            }
            else if (Device.RuntimePlatform == Device.iOS ||
                    (Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion < 33))
            {
                // iOS and Android below 33 share this branch and require read-external-storage
                // permission before the picker opens.
                if (await platformService.CheckReadExternalStoragePermissions())
                {
                    byte[] imageAsBytes = null;
                    var resultList = await picturePickerService.GetImageStreamsAsync(1);
                    if (resultList != null && resultList.Any() && resultList.FirstOrDefault() != null)
                    {
                        ImageBytes = imageAsBytes = resultList.ElementAt(0);
                        Image = ImageSource.FromStream(() => new System.IO.MemoryStream(imageAsBytes));
                    }
                }

            }
        }

        /// <summary>
        /// Uses the system picker and checks no permission first. The single picked image goes
        /// through the same ImageBytes-then-Image assignment as the other gallery path.
        /// </summary>
        public async Task ImageFromGalleryiOSAsync() 
        {
            byte[] imageAsBytes = null;
            var resultList = await picturePickerService.GetImageStreamSystemPickerAsync(1);
            if (resultList != null && resultList.Any() && resultList.FirstOrDefault() != null)
            {
                ImageBytes = imageAsBytes = resultList.ElementAt(0);
                Image = ImageSource.FromStream(() => new System.IO.MemoryStream(imageAsBytes));
            }
        }
    }
}
