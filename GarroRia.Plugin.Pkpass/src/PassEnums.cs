/*
 * Status and type codes for passes, numbered from zero, where PassType.None means no type.
 */
namespace GarroRia.Plugin.Pkpass
{
	public enum PassStatus
	{
		Pending = 0,
		Registered = 1,
		NoUpdate = 2,
		RegisterError = 3
	}

	public enum PassType
	{
		None = 0,
		BoardingPass = 1,
		Coupon = 2,
		EventTicket = 3,
		Generic = 4,
		StoreCard = 5
	}
}
