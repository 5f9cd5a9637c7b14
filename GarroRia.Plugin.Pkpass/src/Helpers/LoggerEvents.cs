/*
 * ILogger that turns each log call into an event. Info and Warning first expand their format
 * string with string.Format and then raise OnInfo or OnWarning, while Error hands the exception to
 * OnError unchanged. With no subscribers, nothing is raised.
 */
using System;

namespace GarroRia.Plugin.Pkpass.Helpers
{
	class LoggerEvents : ILogger
	{
		public event EventHandler<Exception> OnError;
		public event EventHandler<string> OnInfo;
		public event EventHandler<string> OnWarning;

		public void Error(object sender, Exception ex)
		{
			this.OnError?.Invoke(sender, ex);
		}

		public void Info(object sender, string message, params object[] parameters)
		{
			this.OnInfo?.Invoke(sender, string.Format(message, parameters));
		}

		public void Warning(object sender, string warning, params object[] parameters)
		{
			this.OnWarning?.Invoke(sender, string.Format(warning, parameters));
		}
	}
}
