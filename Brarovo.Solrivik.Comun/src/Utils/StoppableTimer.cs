using System;
using System.Threading;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// A Device timer that can be stopped from outside: once the token source is cancelled the
    /// callback is not called again. As with Device.StartTimer, the callback returns true to run
    /// again after another interval and false to stop.
    /// </summary>
    public static class StoppableTimer
    {
        public static void Start(TimeSpan interval, Func<bool> callback, CancellationTokenSource cancellationTokenSource)
        {
            var cancellationToken = cancellationTokenSource?.Token ?? CancellationToken.None;
            Device.StartTimer(interval, () =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }

                return callback();
            });
        }
    }
}
