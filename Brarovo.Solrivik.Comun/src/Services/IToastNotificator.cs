/*
 * Contract for toast notifications: Notify takes a display duration and returns a bool,
 * NotifySticky takes no duration but accepts a cancellation token and a modal flag, and HideAll
 * removes them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IToastNotificator
    {
        Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null, bool clickable = true);
        Task NotifySticky(ToastNotificationType type, string title, string description, object context = null, bool clickable = true, CancellationToken cancellationToken = default, bool modal = false);
        void HideAll();
    }
}
