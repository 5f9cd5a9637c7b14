// Stand-in for the Rg.Plugins.Popup package (not served here): PopupNavigation keeps the stack of open popup pages.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        // Open popups, the top one last.
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();
    }

    // There is no screen, so every call finishes at once; errors end up in the returned task,
    // as they would from the device's asynchronous calls.
    internal sealed class PopupStackNavigation : IPopupNavigation
    {
        private readonly List<PopupPage> stack = new List<PopupPage>();

        // Pages whose Parent was set on push, so it is cleared again on removal.
        private readonly HashSet<PopupPage> parentedPages = new HashSet<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            if (stack.Contains(page))
            {
                throw new InvalidOperationException("The popup page is already in the popup stack.");
            }

            // Bindings to resources and calls that walk up to the application need a parent.
            if (page.Parent == null && Application.Current != null)
            {
                page.Parent = Application.Current;
                parentedPages.Add(page);
            }

            stack.Add(page);
            ((IPageController)page).SendAppearing();
        }

        public async Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
            {
                throw new InvalidOperationException("The popup stack is empty.");
            }

            Remove(stack[stack.Count - 1]);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            while (stack.Count > 0)
            {
                Remove(stack[stack.Count - 1]);
            }
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            if (!stack.Contains(page))
            {
                throw new InvalidOperationException("The popup page is not in the popup stack.");
            }

            Remove(page);
        }

        private void Remove(PopupPage page)
        {
            stack.Remove(page);
            ((IPageController)page).SendDisappearing();

            if (parentedPages.Remove(page))
            {
                page.Parent = null;
            }
        }
    }
}
