/*
 * Logging contract: errors carry an exception, while info and warnings carry a format string plus
 * its arguments.
 */
using System;

namespace GarroRia.Plugin.Pkpass.Helpers
{
	interface ILogger
	{
		void Error(object sender, Exception ex);
		void Info(object sender, string info, params object[] parameters);
		void Warning(object sender, string warning, params object[] parameters);
	}
}
