/*
 * Sets up the page's navigation bar once the view model's route has loaded: the bar and carousel
 * are looked up by name, the bar gets the first non-null navigation value, and its title and
 * right-icon command are bound to the page's view model.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TravelInPlacesPage : TravelInPlacesPageXaml
	{
        private async void Initialize()
        {
            NavigationBar = this.FindByName<InetNavigationBar>(ConstantsView.NavigationBar);
            CarouselViewControl = this.FindByName<CarouselCardsView>(ConstantsView.CarouselView);
            // Navigation
            await ((TravelInPlacesPageViewModel)BindingContext).CargarRuta();
            // Take(1) ends the subscription after the first non-null value, so later changes to
            // Navigation never reach the bar.
            this.WhenAnyValue(x => ((TravelInPlacesPageViewModel)BindingContext).Navigation)
                .Where(x => x != null)
                .Take(1)
                .Subscribe((x) =>
                {
                    NavigationBar.NavigationPage = x;
                });
            NavigationBar.NavigationTheme = Theme.Light;
            // Clearing any local binding context lets the bar inherit the page's, so the Title and
            // OnMapTappedCommand bindings below resolve against the view model.
            NavigationBar.ClearValue(InetNavigationBar.BindingContextProperty);
            NavigationBar.SetBinding(InetNavigationBar.TitleProperty, new Binding("Title"));
            NavigationBar.SetValue(InetNavigationBar.LeftIconActionProperty, InetNavigationBar.NavigationAction.Back);
            NavigationBar.SetValue(InetNavigationBar.RightIconImageProperty, "ic_location_gray");
            NavigationBar.SetBinding(InetNavigationBar.RightIconCommandProperty, new Binding("OnMapTappedCommand"));
        }
    }
}
