/*
 * Shows a category's observations in a flow list and ties the page to its view model while on
 * screen. On appearing it hides the bottom menu, forces the dark status bar and subscribes to
 * theme changes, view-model property changes and two messages handled by the view model. On
 * disappearing it drops those subscriptions and clears translated text on the listed items.
 */
namespace Brarovo.Solrivik.BoostTheChange.Pages;

using System.ComponentModel;
using Xamarin.Forms;
using Model;
using ContentViews;
using ViewModels;

public partial class BCUploadObservationPage : BCUploadObservationPageXaml
{
    private CategoryItem categoryItem { get; set; }
    
    public BCUploadObservationPage(CategoryItem categoryItem)
    {
        this.categoryItem = categoryItem;
        // InitializeComponent must run first, because BCScrollableFlowListView only exists once
        // the XAML has loaded.
        InitializeComponent();
        ((DLToolkit.Forms.Controls.FlowListView)BCScrollableFlowListView).FlowColumnTemplate = new BCObservationTemplateSelector(categoryItem, true);
    }
   
    protected override void OnAppearing()
    {
        base.OnAppearing();
        
        BCRootPage.RootPageInstance.HideBottomMenu();
        statusBarStyleManager.SetDarkTheme();
        
        // Each handler added here is removed in OnDisappearing, so repeated visits do not stack
        // duplicate handlers.
        BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
        BindingContext.PropertyChanged += IsPublishingPropertyChanged;

        MessagingCenter.Subscribe<ObservationBaseItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE", BindingContext.SeeMore);
        MessagingCenter.Subscribe<ObservationBaseItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_OBSERVATION_SELECTED", BindingContext.SelectObservation);
    }

    // This is a particular behavior of this page. Will remove all translations when page is close
    protected override void OnDisappearing()
    {
        BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
        BindingContext.PropertyChanged -= IsPublishingPropertyChanged;
        
        MessagingCenter.Unsubscribe<ObservationBaseItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE");
        MessagingCenter.Unsubscribe<ObservationBaseItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_OBSERVATION_SELECTED");

        // If the view model has no page item or item list, the clearing loop is skipped.
        if (BindingContext.ObservationPageItem?.ObservationItems != null)
        {
            foreach (var item in BindingContext.ObservationPageItem.ObservationItems)
            {
                if (item is ObservationItem observationItem)
                {
                    observationItem.TranslatedDescription = null;
                }
                else if (item is ObservationSummaryItem summaryItem)
                {
                    summaryItem.TranslatedTitle = null;
                }
            }
        }
        
        base.OnDisappearing();
    }  
    
    /// <summary>
    /// Re-applies the dark status bar whenever the OS theme changes, so this page keeps its dark
    /// style.
    /// </summary>
    private void App_UpdateOSAppTheme(object sender, OSAppTheme e) => statusBarStyleManager.SetDarkTheme();
    
    private void IsPublishingPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(BindingContext.IsPublishing))
        {
            // While publishing, the page ignores touches, the right label is disabled and the back
            // icon turns gray; all three revert when publishing ends.
            thisBCUploadObservationPage.InputTransparent = BindingContext.IsPublishing;
            NavigationBar.RightLabelEnabled = !BindingContext.IsPublishing;
            NavigationBar.LeftIconImage = BindingContext.IsPublishing ? "ic_back_gray" : "ic_back_bc_white";
        }
    }
}
