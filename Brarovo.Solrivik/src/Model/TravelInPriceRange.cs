/*
 * Price levels for travel entries; Undefined is zero, the default value.
 */
using System;

namespace Brarovo.Solrivik.Model
{
	public enum TravelInPriceRange
	{
		Undefined,
		Expensive,
		Half,
		Cheap,
		Free
	}
}
