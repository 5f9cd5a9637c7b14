/*
 * Builds in code a stack of gray labels bound by path to the store in BindingContext. A converter
 * upper-cases the chain, and another converter over the same value drives the commercial centre
 * label's visibility. Taps on the phone and on the see-map label look up the hosting page's
 * PublicStoresViewModel. They then run its phone or location command with the current store's
 * Phone or Location.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// A store of the public store finder (its BindingContext is a PublicStoreItem): chain,
    /// commercial centre, address, region and phone (tap to call), and "see map".
    /// </summary>
    public class PublicStoreCard : ContentView
    {
        public PublicStoreCard()
        {
            var grayStyle = Application.Current.Resources["InetLabelGrayStyle"] as Style;

            var chain = new InetLabel { Style = grayStyle };
            chain.SetBinding(Label.TextProperty, new Binding("Chain", converter: new UpperCaseConverter()));

            var comercialCenter = new InetLabel { Style = grayStyle };
            comercialCenter.SetBinding(Label.TextProperty, new Binding("ComercialCenter"));
            comercialCenter.SetBinding(IsVisibleProperty, new Binding("ComercialCenter", converter: new NullOrEmptyBooleanConverter(), converterParameter: "true"));

            var address = new InetLabel { Style = grayStyle };
            address.SetBinding(Label.TextProperty, new Binding("Address"));

            var region = new InetLabel { Style = grayStyle };
            region.SetBinding(Label.TextProperty, new Binding("Region"));

            var phone = new InetLabel { Style = grayStyle };
            phone.SetBinding(Label.TextProperty, new Binding("Phone"));
            var phoneTap = new TapGestureRecognizer();
            // If no page or view model is found, nothing runs; if the context is not a
            // PublicStoreItem, the command gets null.
            phoneTap.Tapped += (sender, e) => GetStoresViewModel()?.PhoneNumberCommand.Execute((BindingContext as Model.PublicStoreItem)?.Phone);
            phone.GestureRecognizers.Add(phoneTap);

            var seeMap = new InetLabel { Style = grayStyle, Text = TextResources.inet_publicLanding_brarovo_world_see_map, StyleId = "SeeMap" };
            var seeMapTap = new TapGestureRecognizer();
            // The view model is resolved at tap time, because while the constructor runs the card
            // has no parent and no page could be found.
            seeMapTap.Tapped += (sender, e) => GetStoresViewModel()?.LocationCommand.Execute((BindingContext as Model.PublicStoreItem)?.Location);
            seeMap.GestureRecognizers.Add(seeMapTap);

            Content = new StackLayout { Padding = new Thickness(20), Spacing = 2, Children = { chain, comercialCenter, address, region, phone, seeMap } };
        }

        /// <summary>
        /// The store finder's view model, the BindingContext of the page the card is on.
        /// </summary>
        PublicStoresViewModel GetStoresViewModel()
        {
            // Walks up the Parent chain and stops at the nearest Page, so a card inside nested
            // pages uses the innermost one. A detached card returns null, as does a page whose
            // context is another type.
            Element element = this;
            while (element != null && !(element is Page))
            {
                element = element.Parent;
            }
            return (element as Page)?.BindingContext as PublicStoresViewModel;
        }
    }
}
