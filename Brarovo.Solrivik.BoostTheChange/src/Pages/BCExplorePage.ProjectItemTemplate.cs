/*
 * Builds the item template for projects on the explore page, where each item is a fixed-width
 * project view wrapped in a grid.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
#pragma warning disable RCS1053
    public partial class BCExplorePage : BCExplorePageXaml, IClosable
#pragma warning restore RCS1053
    {
        private DataTemplate CreateProjectItemTemplate()
        {
            // Xamarin.Forms calls this factory for each item it renders, so every item gets its
            // own view instances.
            return new DataTemplate(() =>
            {
                // The 257 width plus 8 margin on each side takes 273 units of horizontal space per
                // item.
                var projectView = new BCProjectView
                {
                    WidthRequest = 257d,
                    Margin = new Thickness(8d, 0d, 8d, 1d)
                };

                var grid = new Grid();
                grid.Children.Add(projectView);
                return grid;
            });
        }
    }
}
