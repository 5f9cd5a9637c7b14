/*
 * Builds the item templates for the origin and destination address lists. Each template makes a
 * padded vertical stack holding one label that shows the item's FullAddress in the SecondaryColor
 * resource. Both methods build identical layouts, so editing one leaves the other unchanged.
 */
using PanCardView.EventArgs;
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSShareCarPage : WSShareCarPageXaml
    {
        private DataTemplate CreateOriginItemTemplate ()
        {
            // The factory runs once for each displayed item, so every item gets its own label
            // rather than sharing one view.
            return new DataTemplate (() =>
            {
                var addressLabel = new WeShareLabel { FontSize = 18 };
                addressLabel.SetBinding (Label.TextProperty, "FullAddress");
                // Unlike a fixed color, a dynamic resource updates the label if "SecondaryColor"
                // is replaced at runtime.
                addressLabel.SetDynamicResource (Label.TextColorProperty, "SecondaryColor");

                return new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness (5),
                    Children = { addressLabel }
                };
            });
        }

        private DataTemplate CreateDestinyItemTemplate ()
        {
            return new DataTemplate (() =>
            {
                var addressLabel = new WeShareLabel { FontSize = 18 };
                addressLabel.SetBinding (Label.TextProperty, "FullAddress");
                addressLabel.SetDynamicResource (Label.TextColorProperty, "SecondaryColor");

                return new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness (5),
                    Children = { addressLabel }
                };
            });
        }
    }
}
