/*
 * Backs a screen for creating, joining or editing an observation: it holds a description, an
 * image, one main subcategory and any number of when, where and who subcategories. The constructor
 * records whether a full observation or a summary was passed, wires the two commands, listens for
 * subcategory changes and starts LoadCategories, which fills the four subcategory lists and, in
 * edit mode, preselects values from the existing observation. Changes to the description, the
 * image or a subcategory rerun CanGoNext, which sets CanContinue and broadcasts the same flag.
 * Next either builds a new ObservationItem and pushes an upload page, or, when editing, runs
 * PublishContentAsync, which sends an edit request and pops the page on success.
 */
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Utils;
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Factory;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
  public class BCCreateObservationViewModel : BCBaseViewModel
	{
	  /// <summary>
	  /// The services are resolved once per instance, when the fields initialize during
	  /// construction.
	  /// </summary>
	  private readonly IPlatformService platformService = DependencyService.Get<IPlatformService>();
	  private readonly IPicturePickerService picturePickerService = DependencyService.Get<IPicturePickerService>();
	  private readonly IImageStoredService imageStoredService = DependencyService.Get<IImageStoredService>();
	  private readonly IObservationServiceQL observationService = DependencyService.Get<IObservationServiceQL>();
	  private readonly IPublishService publishService = DependencyService.Get<IPublishService>();
	  /// <summary>
	  /// The description counter below uses the literal 500, so changing this property alone does
	  /// not change the counter text.
	  /// </summary>
	  private int maxLengthEditor = 500;
	  public int MaxLengthEditor
	  {
		set { SetProperty(ref this.maxLengthEditor, value); }
		get { return maxLengthEditor; }
	  }

	  private ImageSource userGalleryImageSource;
	  public ImageSource UserGalleryImageSource
	  {
		set { SetProperty(ref this.userGalleryImageSource, value); }
		get { return userGalleryImageSource; }
	  }
	  
	  private string description;
	  public string Description
	  {
		set
		{
		  SetProperty(ref this.description, value);
		  // For example, "hello" gives "5/500"; a null description makes Length null, which
		  // interpolates as empty and gives "/500".
		  DescriptionChars = $"{description?.Length}/{500}";
		  CanGoNext();
		}
		get { return description; }
	  }

	  private string descriptionChars = $"0/{500}";
	  public string DescriptionChars
	  {
		set { SetProperty(ref this.descriptionChars, value); }
		get { return descriptionChars; }
	  }
	  
	  private CategoryItem selectedCategory;
	  public CategoryItem SelectedCategory
	  {
		set { SetProperty(ref this.selectedCategory, value); }
		get { return selectedCategory; }
	  }

	  private SubCategoryPageItem subCategoryPageItem;
	  public SubCategoryPageItem SubCategoryPageItem
	  {
		set { SetProperty(ref this.subCategoryPageItem, value); }
		get { return subCategoryPageItem; }
	  }
	  private SubCategoryPageItem whenCategoryPageItem;
	  public SubCategoryPageItem WhenCategoryPageItem
	  {
		set { SetProperty(ref this.whenCategoryPageItem, value); }
		get { return whenCategoryPageItem; }
	  }
	  private SubCategoryPageItem whereCategoryPageItem;
	  public SubCategoryPageItem WhereCategoryPageItem
	  {
		set { SetProperty(ref this.whereCategoryPageItem, value); }
		get { return whereCategoryPageItem; }
	  }
	  private SubCategoryPageItem whoCategoryPageItem;
	  public SubCategoryPageItem WhoCategoryPageItem
	  {
		set { SetProperty(ref this.whoCategoryPageItem, value); }
		get { return whoCategoryPageItem; }
	  }
	  private byte[] imageBytes;
	  public byte[] ImageBytes
	  {
		set { 
		  // Any assignment, including the re-download inside PublishContentAsync, sets editImage,
		  // so later publishing steps treat the image as replaced.
		  SetProperty(ref this.imageBytes, value); 
		  CanGoNext();
		  this.editImage = true; 
		}
		get { return imageBytes; }
	  }

	  private ImageSource image;
	  public ImageSource Image
	  {
		set { 
		  SetProperty(ref this.image, value);
		  CanGoNext();
		}
		get { return image; }
	  }

	  /// <summary>
	  /// Stays false until ImageBytes is assigned; PublishContentAsync uses it to decide whether to
	  /// re-download the current thumbnail, whether to replace MainObservation.ImageThumbnail and
	  /// how long to wait before popping.
	  /// </summary>
	  private bool editImage = false;
	  /// <summary>
	  /// Set only after a successful edit, so the finally block in PublishContentAsync leaves
	  /// IsPublishing true and Next cannot start a second upload while the page pops.
	  /// </summary>
	  private bool isPublished = false;

	  private bool canContinue;
	  public bool CanContinue
	  {
		set { SetProperty(ref this.canContinue, value); }
		get { return canContinue; }
	  }

	  public ICommand NextButtonCommand { get; }
	  public ICommand CancelButtonCommand { get; }
	  
	  private ObservationItem mainObservation;
	  public ObservationItem MainObservation
	  {
		set { SetProperty(ref this.mainObservation, value); }
		get { return mainObservation; }
	  }
	  
	  private ObservationSummaryItem observationSummary;
	  public ObservationSummaryItem ObservationSummary
	  {
		set { SetProperty(ref this.observationSummary, value); }
		get { return observationSummary; }
	  }

	  private bool hasSummary;
	  public bool HasSummary
	  {
		set { SetProperty(ref this.hasSummary, value); }
		get { return hasSummary; }
	  }

	  private bool editObservation;
	  public bool EditObservation
	  {
		set { SetProperty(ref this.editObservation, value); }
		get { return editObservation; }
	  }

	  private bool joinObservation;
	  public bool JoinObservation
	  {
		set { SetProperty(ref this.joinObservation, value); }
		get { return joinObservation; }
	  }
	  
	  /// <summary>
	  /// Anything that is not an ObservationItem is cast to ObservationSummaryItem; a null
	  /// observation takes that branch too, leaving ObservationSummary null with HasSummary true,
	  /// while another subtype makes the cast throw.
	  /// </summary>
	  public BCCreateObservationViewModel(CategoryItem category, ObservationBaseItem observation, bool editObservation)
	  {
		if (observation is ObservationItem) 
		{
		  MainObservation = (ObservationItem)observation;
		  HasSummary = false;
		} 
		else 
		{
		  ObservationSummary = (ObservationSummaryItem)observation;
		  HasSummary = true;
		}

		this.EditObservation = editObservation;

		NextButtonCommand = new Command(NextButtonCommandHandler);
		CancelButtonCommand = new Command(CancelButtonCommandHandler);
		SelectedCategory = category;

		// Unsubscribing first keeps this instance from holding two handlers for the same message.
		MessagingCenter.Unsubscribe<string>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_MODIFY_SUBCATEGORY");
		MessagingCenter.Subscribe<string>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_MODIFY_SUBCATEGORY", arg =>
		{
		  CanGoNext();
		});

		// Runs without being awaited: the main subcategory list is set before the first await, and
		// the other lists arrive after the constructor has returned.
		LoadCategories();
	  }

	  private void CancelButtonCommandHandler()
	  {
		// Confirming the popup pops back to the last subprocess page; the last two arguments are
		// the labels of the two buttons.
		BCPopupUtils.ActionOrCancelPopup(Navigation, async () =>
		{
		  await BCRootPage.RootPageInstance.PopToLastSubprocessPage(true);
		}, SelectedCategory.PopUpImage, TextResources.bc_popup, TextResources._continue.ToUpper(), TextResources.bc_give_up.ToUpper());
	  }
	  
	  private void NextButtonCommandHandler()
	  {
		// Does nothing unless CanGoNext last found the form complete.
		if (CanContinue) 
		{
		  if (EditObservation) {
			
			// Not awaited; PublishContentAsync guards itself with IsPublishing against repeated
			// taps.
			PublishContentAsync();
		  } 
		  else 
		  {
			// Only the first selected main subcategory is kept, while every selected when, where
			// and who item is copied; a missing page item yields an empty collection.
			ObservationItem observationItem = new ObservationItem
			{
			  Description = this.Description,
			  Image = this.ImageBytes,
			  ImageSource = this.Image,
			  SelectedCategory = this.SelectedCategory,
			  SubCategoryItem = SubCategoryPageItem?.SubCategoryItems?.Where(elemento => elemento.Selected).FirstOrDefault(),
			  WhereCategoryItems = new System.Collections.ObjectModel.ObservableCollection<SubCategoryItem>(WhereCategoryPageItem?.SubCategoryItems?.Where(elemento => elemento.Selected).ToList() ?? new List<SubCategoryItem>()),
			  WhenCategoryItems = new System.Collections.ObjectModel.ObservableCollection<SubCategoryItem>(WhenCategoryPageItem?.SubCategoryItems?.Where(elemento => elemento.Selected).ToList() ?? new List<SubCategoryItem>()),
			  WhoCategoryItems = new System.Collections.ObjectModel.ObservableCollection<SubCategoryItem>(WhoCategoryPageItem?.SubCategoryItems?.Where(elemento => elemento.Selected).ToList() ?? new List<SubCategoryItem>())
			};

			// The constructor always sets MainObservation or ObservationSummary unless it was
			// given null, so the plain upload page is reached only for a null observation.
			if (MainObservation != null) {
			  Navigation.PushAsync(new BCJoinObservationUploadingPage { BindingContext = new BCJoinObservationUploadingViewModel(observationItem, MainObservation,  true, true) });
			} else if (ObservationSummary != null) {
			  Navigation.PushAsync(new BCJoinObservationUploadingPage { BindingContext = new BCJoinObservationUploadingViewModel(observationItem, ObservationSummary, true, true) });
			} else {
			  Navigation.PushAsync(new BCUploadObservationPage(SelectedCategory) { BindingContext = new BCUploadObservationViewModel(SelectedCategory, observationItem) });
			}
		  }
		}
	  }

	  private void CanGoNext()
	  {
		// Needs a non-blank description, at least one selected main subcategory and an image: new
		// observations require ImageBytes, while edits also accept Image. For example, an edit
		// showing only the loaded thumbnail passes, but a new observation with Image and no bytes
		// fails.
		if(!string.IsNullOrWhiteSpace(description) && (this.EditObservation || ImageBytes != null) && (!this.EditObservation || ImageBytes != null || Image != null) && (SubCategoryPageItem?.SubCategoryItems.Where(elemento => elemento.Selected).FirstOrDefault() != null))
		{
		  // The flag is broadcast from Application.Current as well as stored, so listeners outside
		  // this view model get the same answer.
		  MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_BOOST_THE_CHANGE_CAN_GO_NEXT", true);
		  CanContinue = true;
		}
		else
		{
		  MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_BOOST_THE_CHANGE_CAN_GO_NEXT", false);
		  CanContinue = false;
		}
	  }

	  public async void LoadCategories()
	  {
		// Built from the selected category's own list before any await, so CanGoNext can see it as
		// soon as the constructor returns.
		SubCategoryPageItem = new SubCategoryPageItem(SelectedCategory.SubCategoryItems, SelectedCategory.CategoryParent.Name);

		// The three lists are fetched one after another, each with a category id read from the
		// BoostTheChange configuration.
		SubCategoryRequest categoryParameter = new SubCategoryRequest(ConfigurationFacade.Configuration.BoostTheChange["whencategoryId"].ToString());
		ObservationCategory subCategory = await observationService.GetCategoriesSubCategoriesAsync(categoryParameter);
		WhenCategoryPageItem = new SubCategoryPageItem(subCategory, "");

		SubCategoryRequest whoCategoryParameter = new SubCategoryRequest(ConfigurationFacade.Configuration.BoostTheChange["whocategoryId"].ToString());
		subCategory = await observationService.GetCategoriesSubCategoriesAsync(whoCategoryParameter);
		WhoCategoryPageItem = new SubCategoryPageItem(subCategory, "");

		SubCategoryRequest whereCategoryParameter = new SubCategoryRequest(ConfigurationFacade.Configuration.BoostTheChange["wherecategoryId"].ToString());
		subCategory = await observationService.GetCategoriesSubCategoriesAsync(whereCategoryParameter);
		WhereCategoryPageItem = new SubCategoryPageItem(subCategory, "");

		// Reads the field set in the constructor, so edit mode wins over JoinObservation.
		if (editObservation)
		{
		  Description = MainObservation.Description;
		  // Only Image is set, not ImageBytes, so editImage stays false and publishing will
		  // re-download this thumbnail.
		  Image = (ImageSource) MainObservation.ImageThumbnail;

		  // Items are matched to the existing observation by SubCategoryId and marked Selected;
		  // nothing is deselected.
		  foreach (SubCategoryItem subCategoryItem in SubCategoryPageItem.SubCategoryItems)
		  {
			if (subCategoryItem.SubCategoryId.Equals(MainObservation.SubCategoryItem.SubCategoryId))
			{
			  subCategoryItem.Selected = true;
			}
		  }

		  foreach (SubCategoryItem subCategoryItem in WhereCategoryPageItem.SubCategoryItems)
		  {
			foreach (SubCategoryItem subItem in MainObservation.WhereCategoryItems)
			{
			  if (subCategoryItem.SubCategoryId.Equals(subItem.SubCategoryId)) {
				subCategoryItem.Selected = true;
			  }
			}
		  }

		  foreach (SubCategoryItem subCategoryItem in WhenCategoryPageItem.SubCategoryItems)
		  {
			foreach (SubCategoryItem subItem in MainObservation.WhenCategoryItems)
			{
			  if (subCategoryItem.SubCategoryId.Equals(subItem.SubCategoryId))
			  {
				subCategoryItem.Selected = true;
			  }
			}
		  }

		  foreach (SubCategoryItem subCategoryItem in WhoCategoryPageItem.SubCategoryItems)
		  {
			foreach (SubCategoryItem subItem in MainObservation.WhoCategoryItems)
			{
			  if (subCategoryItem.SubCategoryId.Equals(subItem.SubCategoryId))
			  {
				subCategoryItem.Selected = true;
			  }
			}
		  }
		  // Marking items Selected does not go through any setter here, so the form is rechecked
		  // once after all preselection.
		  CanGoNext();
		}
		else if (JoinObservation)
		{
		  if (MainObservation != null)
		  {
			// Join mode preselects the main subcategory from the full observation if present, else
			// from the summary, and does not call CanGoNext.
			foreach (SubCategoryItem subCategoryItem in SelectedCategory.SubCategoryItems)
			{
			  if (subCategoryItem.SubCategoryId.Equals(MainObservation.SubCategoryItem?.SubCategoryId))
			  {
				subCategoryItem.Selected = true;
			  }
			}
		  }
		  else
		  {
			foreach (SubCategoryItem subCategoryItem in SelectedCategory.SubCategoryItems)
			{
			  if (subCategoryItem.SubCategoryId.Equals(observationSummary.SubCategoryItem?.SubCategoryId))
			  {
				subCategoryItem.Selected = true;
			  }
			}
		  }
		}
	  }

	  public async Task GetStoredImages()
	  {
		// Request storage permissions.
		if ("Android" == Device.RuntimePlatform && PlatformService.AndroidSDKVersion >= 33)
		{
		  var permission = DependencyService.Get<IReadMediaPermission>();
		  PermissionStatus status = await permission.RequestAsync();
	  
		  if (status != PermissionStatus.Granted) {
			return;
		  }
		} 
		else if (!(await platformService.CheckReadExternalStoragePermissions()))
		{
		  return;
		}

	  // Update UI.
	  try
	  {
		IsBusy = true;

		if(Device.RuntimePlatform == "iOS") {
		  // iOS initializes the store with no argument, other platforms pass true.
		  imageStoredService.Initialize();
		} else {
		  imageStoredService.Initialize(true);
		}

		IList<ImageLazy> images = await imageStoredService.GetImagesAsync(0, 1);
		// Only the first returned image's source is kept, as the gallery preview; a null or empty
		// result clears it.
		UserGalleryImageSource = (images != null) ? images.FirstOrDefault()?.Source : null;
		
		IsBusy = false;
	  }
	  catch (Exception ex)
	  {
		log.WriteLine(ex);
		// IsBusy is reset on both the success and the exception path.
		IsBusy = false;
	  }
	  }
	  
	  public async Task ImageFromGalleryAsync()
	  {
		// Request storage permissions.
		var resultAndroid = (("Android" == Device.RuntimePlatform) && (PlatformService.AndroidSDKVersion >= 33) && ((await DependencyService.Get<IReadMediaPermission>().RequestAsync()) == PermissionStatus.Granted));

		// Android from SDK 33 passes only if the media permission was granted; iOS and older
		// Android pass only on the storage check, which is not called once resultAndroid is true.
		// Other platforms never pass.
		var condition = ((resultAndroid == true) || ((("iOS" == Device.RuntimePlatform) || (("Android" == Device.RuntimePlatform) && PlatformService.AndroidSDKVersion < 33)) && (await platformService.CheckReadExternalStoragePermissions())));
	
		if ( condition ) 
		{
		  byte[] imageAsBytes = null;
		  IEnumerable<byte[]> images = await picturePickerService.GetImageStreamsAsync(1);

		  if (images != null && images.Any() && images.FirstOrDefault() != null)
		  {
			// Setting ImageBytes marks the image as edited and reruns CanGoNext before Image is
			// set.
			imageAsBytes = ImageBytes = images.ElementAt(0);
			// The factory opens a new MemoryStream on each call, so the image source can be read
			// again.
			Image = ImageSource.FromStream(() => new MemoryStream(imageAsBytes));
		  }
		}
	  }

	  /// <summary>
	  /// Uses the system picker and checks no permission before opening it.
	  /// </summary>
	  public async Task ImageFromGalleryiOSAsync()
	  {
		byte[] imageAsBytes = null;
		IEnumerable<byte[]> images = await picturePickerService.GetImageStreamSystemPickerAsync(1);

		if (images != null && images.Any() && images.FirstOrDefault() != null)
		{
		  imageAsBytes = ImageBytes = images.ElementAt(0);
		  Image = ImageSource.FromStream(() => new MemoryStream(imageAsBytes));
		}
	  }

	  private bool isPublishing;
	  public bool IsPublishing
	  {
		set { SetProperty(ref this.isPublishing, value); }
		get { return isPublishing; }
	  }

	  public async Task PublishContentAsync()
	  {
		// A second call while one is running, or a call without a full observation, does nothing.
		if (!IsPublishing && MainObservation != null)
		{
		  IsPublishing = true;
		  try
		  {
			try
			{
			  // If the image has not been changed, the current one is downloaded again for the upload process...
			  if (editImage == false)
			  {
				using (var httpClient = new HttpClient())
				{
				  try
				  {
					// Fetching the current thumbnail gives the upload some image bytes when the
					// user kept the old one.
					var imageByteArray = await httpClient.GetByteArrayAsync(MainObservation.ImageThumbnail);
					ImageBytes = imageByteArray;
				  }
				  catch (Exception ex)
				  {
					// A failed download is only printed; publishing continues with whatever
					// ImageBytes already held.
					Console.WriteLine(ex);
				  }
				}
			  }

			  IsPublishing = true;

			  publishService.SiteId = ConfigurationFacade.Configuration.BoostTheChange["siteId"].ToString();
			  // Blocks on the stored login data with .Result to read the screen name.
			  string userName = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName;
			  string mimeTypeJpg = MimeType.GetMimeTypeJpg();

			  MediaPublication mediaPublication = new MediaPublication(ImageBytes, mimeTypeJpg, userName, this.Description);
			  
			  // The list starts with the selected main subcategory, falling back to the
			  // observation's current one, then the category parent's id. For example, main A,
			  // parent P and where item W1 selected give A, P, W1, followed by any when and who
			  // ids.
			  List<string> subcategories = new List<string> { (SubCategoryPageItem?.SubCategoryItems?.Where(elemento => elemento.Selected).FirstOrDefault() ?? MainObservation.SubCategoryItem).SubCategoryId, MainObservation.SelectedCategory.CategoryParent?.SubCategoryId };
			  
			  // Each loop adds selected ids to the request and brings MainObservation's matching
			  // collection in line: selected items are added if absent, and deselected ones are
			  // removed.
			  foreach (SubCategoryItem subCategoryItem in WhereCategoryPageItem.SubCategoryItems)
			  {
				if (subCategoryItem.Selected)
				{
				  subcategories.Add(subCategoryItem.SubCategoryId);
				  if (!MainObservation.WhereCategoryItems.Contains(subCategoryItem))
				  {
					MainObservation.WhereCategoryItems.Add(subCategoryItem);
				  }
				}
				else
				{
				  if (MainObservation.WhereCategoryItems.Contains(subCategoryItem))
				  {
					MainObservation.WhereCategoryItems.Remove(subCategoryItem);
				  }
				}
			  }
			  foreach (SubCategoryItem subCategoryItem in WhenCategoryPageItem.SubCategoryItems)
			  {
				if (subCategoryItem.Selected)
				{
				  subcategories.Add(subCategoryItem.SubCategoryId);
				  if (!MainObservation.WhenCategoryItems.Contains(subCategoryItem))
				  {
					MainObservation.WhenCategoryItems.Add(subCategoryItem);
				  }
				}
				else
				{
				  if (MainObservation.WhenCategoryItems.Contains(subCategoryItem))
				  {
					MainObservation.WhenCategoryItems.Remove(subCategoryItem);
				  }
				}
			  }
			  foreach (SubCategoryItem subCategoryItem in WhoCategoryPageItem.SubCategoryItems)
			  {
				if (subCategoryItem.Selected)
				{
				  subcategories.Add(subCategoryItem.SubCategoryId);
				  if (!MainObservation.WhoCategoryItems.Contains(subCategoryItem))
				  {
					MainObservation.WhoCategoryItems.Add(subCategoryItem);
				  }
				}
				else
				{
				  if (MainObservation.WhoCategoryItems.Contains(subCategoryItem))
				  {
					MainObservation.WhoCategoryItems.Remove(subCategoryItem);
				  }
				}
			  }

			  // Only the observation's existing tag ids are sent; the edit form offers no tag
			  // choice.
			  List<string> tags = new List<string> { };
			  foreach (TagItem item in MainObservation.Tags)
			  {
				Service.Model.Tag newTag = new Service.Model.Tag();
				newTag.Id = item.TagId;
				newTag.Name = item.Name;
				newTag.ObservationsCount = item.ObservationsCount;
				newTag.IdeasCount = item.IdeasCount;
				tags.Add(item.TagId);
			  }

			  // Allows 150 seconds, with retry popups and the service's own exception and
			  // authentication handling turned off, so failures come back in the response or reach
			  // the catch below.
			  ServiceConfiguration config = new ServiceConfiguration()
			  {
				RetryModal = false,
				RetryToast = false,
				CustomTimeout = TimeSpan.FromMilliseconds(150 * 1000),
				AvoidExceptionHandling = true,
				AvoidAuthenticationHandling = true
			  };

			  // The edit keeps the observation's content id, default language and publish date and
			  // replaces the description, subcategories and tags.
			  EditObservationRequest request = new EditObservationRequest(ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString(), mediaPublication.Description, subcategories, tags, userName, MainObservation.ContentId, MainObservation.DefaultLanguage, MainObservation.PublishDate);
			  var response = await publishService.AddEditObservationAsync(request, mediaPublication.Image, mediaPublication.MediaType, config);

			  if (response?.Success == true)
			  {
				isPublished = true;

				// The analytics page view is recorded only when both the observation's UuidNoSite
				// and the returned content id are non-empty.
				if (MainObservation?.UuidNoSite?.IsNotNullOrEmpty() == true)
				{
				  if (response.Content != null && response.Content.ContentId.IsNotNullOrEmpty())
				  {
					PageTrackFactory.SetAnalyticsPageView($"/btc/{MainObservation.UuidNoSite}/observation/update/{response.Content.ContentId}", "BoostTheChange: Update Observation");
				  }
				}

				// Updates the shared MainObservation in place so the previous page can show the
				// new description.
				bool needRefreshMainObservation = false;
				if (!MainObservation.Description.Equals(this.Description))
				{
				  MainObservation.Description = this.Description;
				  needRefreshMainObservation = true;
				}
				
				if (this.editImage)
				{
				  // The new thumbnail URL comes from the first media entry of the last content
				  // field in the response.
				  MainObservation.ImageThumbnail = RouterUtils.GetGraphQLUrlImage(response?.Content?.Content?.ContentFields.LastOrDefault().Media.FirstOrDefault().Url, RouterUtils.ErrorImageEnum.BT_OBSERVATION);
				}
				
				string tagmain = ConfigurationFacade.Configuration.BoostTheChange["tagmain"].ToString();
				// When the tagmain tag is among the tags and something visible changed, the pop
				// waits 1500 ms after an image change and 1000 ms otherwise; in every other
				// success case it pops at once.
				if (tags.Contains(tagmain) && (editImage || needRefreshMainObservation))
				{
				  if (editImage)
				  {
					await Task.Delay(1500);
				  }
				  else 
				  {
					await Task.Delay(1000);
				  }
				}
				  await Navigation.PopAsync(false);
			  }
			  else
			  {
				// On failure an error popup opens with empty button labels and the page stays
				// open.
				BCPopupUtils.ActionOrCancelPopup(Navigation, null, MainObservation?.SelectedCategory?.PopUpImage, TextResources.inet_form_popup_error, string.Empty, string.Empty);
			  }
			  tags = null;
			}
			catch (Exception ex)
			{
			  // Exceptions are logged here, so the finally block still resets IsPublishing.
			  log.WriteLine(ex);
			}
		  }
		  finally
		  {
			// After a 500 ms pause IsPublishing is released only when nothing was published,
			// letting the user retry.
			await Task.Delay(500);
			if (!isPublished) {
			  IsPublishing = false;
			}
		  }
		}
	  }
	}
}
