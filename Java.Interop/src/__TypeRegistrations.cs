/*
 * Lets the type manager resolve Java classes in the androidx/work package to .NET types, using a
 * lazily built table of "javaName:managedName" entries that is searched and then loaded by name.
 */
using System;

namespace Java.Interop
{
	internal class __TypeRegistrations
	{
		/// <summary>
		/// Stays null until the first lookup fills it, and is reused on later lookups.
		/// </summary>
		static string[] package_androidx_work_mappings;
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new[]{
						"androidx/work",
					},
					new System.Converter <string, System.Type>[]{
						new System.Converter <string, System.Type>(lookup_androidx_work_package),
					}
			);
		}

		static System.Type Lookup (string[] mappings, string javaType)
		{
			var t   = TypeManager.LookupTypeMapping (mappings, javaType);
			// An unmatched Java name gives null, and a matched managed name is loaded through
			// reflection.
			return t == null ? null : System.Type.GetType (t);
		}

		static System.Type lookup_androidx_work_package (string klass)
		{
			if (package_androidx_work_mappings == null) {
				package_androidx_work_mappings	= new string[]{
					"androidx/work/CoroutineWorker:AndroidX.Work.CoroutineWorker",
					"androidx/work/DataKt:AndroidX.Work.DataKt",
					"androidx/work/DirectExecutor:AndroidX.Work.DirectExecutor",
					"androidx/work/ListenableFutureKt:AndroidX.Work.ListenableFutureKt",
					"androidx/work/OneTimeWorkRequestKt:AndroidX.Work.OneTimeWorkRequestKt",
					"androidx/work/OperationKt:AndroidX.Work.OperationKt",
					"androidx/work/PeriodicWorkRequestKt:AndroidX.Work.PeriodicWorkRequestKt",
				};
			}
			return Lookup (package_androidx_work_mappings, klass);
		}
	}
}
