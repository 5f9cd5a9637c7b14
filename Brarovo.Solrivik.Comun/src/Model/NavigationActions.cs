/*
 * Bundles navigation callbacks supplied by the caller, one each for pushing a page, pushing a
 * modal page, showing a popup and closing the top modal.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Model
{
    public class NavigationActions
    {

        // navigation main.route push
        public Func<Page, Task> NavigateAsync { get; set; }

        public Func<Page, Task> NavigateModalAsync { get; set; }

        // popup navigation
        public Func<PopupPage, Task> NavigatePopupAsync { get; set; }

        public Func<Task> PopModalAsync { get; set; }

    }
}
