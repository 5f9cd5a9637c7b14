/*
 * Bit flags recording which pass images exist; the values combine, so Logo|Icon is 3.
 */
using System;

namespace GarroRia.Plugin.Pkpass.Model.Db
{
	[Flags]
	public enum ExistImage
	{
		None = 0,
		Logo = 1,
		Icon = 2,
		Background = 4,
		Header = 8,
		Thumbnail = 16,
		Strip = 32
	}
}
