/*
 * ILogger implementation whose three methods have empty bodies, so every error, info and warning
 * passed to it is discarded.
 */
using GarroRia.Plugin.Pkpass.Helpers;
using System;


namespace GarroRia.Plugin.Pkpass.Helpers
{
	class LoggerCross: ILogger
	{
		public void Error(object sender, Exception ex)
		{
		}

		public void Info(object sender, string info, params object[] parameters)
		{
		}

		public void Warning(object sender, string warning, params object[] parameters)
		{
		}
	}
}
