/*
 * Fire-and-forget helper that runs work on the thread pool and logs its final status and any
 * exception through Logger.Current, which must be assigned before the work finishes.
 */
using System;
using System.Threading.Tasks;


namespace GarroRia.Plugin.Pkpass.Helpers
{
	static class Utils
	{
		public static void RunHandledAsync(Action action)
		{
			Task.Run(action).ContinueWith(t =>
			{
				Logger.Current.Info("RunHandledAsync", t.Status.ToString());

				if (t.Exception != null)
					Logger.Current.Error(t.Exception.Source, t.Exception);
				return;
			}).ConfigureAwait(false);
		}
	}
}
