/*
 * Builds data templates for origin and destination places; both yield the same view: a padded
 * vertical stack holding one 18-point label bound to FullAddress.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSPublishCarTravelPage : WSPublishCarTravelPageXaml
    {
	        private static DataTemplate CreateOriginPlaceTemplate()
	        {
		        // The factory lambda runs each time the template is realized, so each item gets
		        // its own view instance.
		        return new DataTemplate(() => CreatePlaceView());
	        }

	        private static DataTemplate CreateDestinyPlaceTemplate()
	        {
		        return new DataTemplate(() => CreatePlaceView());
	        }

	        private static View CreatePlaceView()
	        {
		        var addressLabel = new WeShareLabel
		        {
			        FontSize = 18
		        };
		        // The path resolves against each item's BindingContext rather than the page's.
		        addressLabel.SetBinding(Label.TextProperty, "FullAddress");

		        var layout = new StackLayout
		        {
			        Orientation = StackOrientation.Vertical,
			        Padding = new Thickness(5)
		        };
		        layout.Children.Add(addressLabel);
		        return layout;
	        }
	    }
}
