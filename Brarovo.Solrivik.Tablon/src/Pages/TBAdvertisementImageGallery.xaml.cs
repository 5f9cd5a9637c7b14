/*
 * Shows an image-gallery editing page and returns the edited image list to the caller. EditImages
 * pushes the page with a view model holding the images, then awaits a task that the back-button
 * handler completes. The page then pops itself and returns the images. While the page is visible
 * it shows an HTML instruction line whose inline icon is turned white in the dark theme. It also
 * keeps the label size and crop view in step with size and theme changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Pages;

public partial class TBAdvertisementImageGalleryPage
{
    /// <summary>
    /// Created by GetImages and completed by the back button, then cleared, so later taps are
    /// ignored.
    /// </summary>
    private TaskCompletionSource<ObservableCollection<GalleryImage>>? _taskCompletionSource;
	/// <summary>
	/// The {0} slot takes either the white filter or an empty string.
	/// </summary>
	private string stringIcon = " <img src=\"icon_main.png\" style=\"width: 8px; height: 11px; {0}\"/> ";
	private string stringFilterToWhite = "filter: brightness(0)invert(1);";

    public TBAdvertisementImageGalleryPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
		// Called directly so the label gets its size and the crop view redraws on first
		// appearance, before any SizeChanged event.
		OnSizeChanged(null, null);
		var icon = ApplyThemeToIconOfWebViewSource(Application.Current.RequestedTheme);
		InstructionsLabel.Content = GetWebViewSource(icon);
		InstructionsLabel.BaseUrl = DependencyService.Get<IPlatformService>().GetResourcesBasePath();
		NavigationPage.SetHasNavigationBar(this, false);
		BindingContext.CropView = CropView;
		BindingContext.Init();
		NavigationBar.OnLeftIconClicked += OnBackButtonTapped;
        SizeChanged += OnSizeChanged;
        Facades.Get<IPageService>().SubscribeToUpdateOSAppTheme(OnChangeTheme);
    }

	private string ApplyThemeToIconOfWebViewSource(OSAppTheme theme)
	{
		// In the Dark theme the style gains the brightness and invert filter, making the icon
		// white; any other theme leaves no filter.
		return string.Format(stringIcon, theme == OSAppTheme.Dark ? stringFilterToWhite : string.Empty);
	}

	private void OnChangeTheme(object sender, OSAppTheme e)
	{
		var icon = ApplyThemeToIconOfWebViewSource(e);
		InstructionsLabel.Content = GetWebViewSource(icon);
	}

	protected override void OnDisappearing()
	{
		NavigationBar.OnLeftIconClicked -= OnBackButtonTapped;
		SizeChanged -= OnSizeChanged;
		Facades.Get<IPageService>().UnsubscribeToUpdateOSAppTheme(OnChangeTheme);
		base.OnDisappearing();
    }

	private string GetWebViewSource(string icon)
	{
		return $"<p>{TextResources.tda_pantalla_myAdvertisementsDetail_images_info1}{icon}{TextResources.tda_pantalla_myAdvertisementsDetail_images_info2}</p>";
	}

	private void OnBackButtonTapped(object sender, EventArgs e)
	{
		if (_taskCompletionSource != null)
		{
			// Completes the task awaited in EditImages with the view model's current collection.
			_taskCompletionSource.SetResult(BindingContext.Images);
			_taskCompletionSource = null;
		}
	}

	private void OnSizeChanged(object? sender, EventArgs? e)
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

    public static async Task<ObservableCollection<GalleryImage>> EditImages(INavigation navigation, ObservableCollection<GalleryImage> images, int tappedImage = -1)
    {
	    var page = new TBAdvertisementImageGalleryPage
	    {
		    BindingContext = new Comun.ViewModels.TBAdvertisementImageGalleryViewModel
		    {
			    Images = images,
			    TappedImage = tappedImage,
			    Navigation = navigation
		    }
	    };
	    
        await navigation.PushAsync(page);

        // A back tap counts only once this call has created the completion source.
        var editedImages = await page.GetImages();

        // The back handler never navigates, so popping happens here after the result arrives.
        await navigation.PopAsync();

        return editedImages;
    }
}
