/*
 * Holds the process-wide ILogger that helper code, such as Utils, writes its log messages through.
 */
using GarroRia.Plugin.Pkpass.Helpers;
using System.Collections.Concurrent;

namespace GarroRia.Plugin.Pkpass.Helpers
{
	class Logger
	{
		 public static ILogger Current { get; set; }
	}
}
