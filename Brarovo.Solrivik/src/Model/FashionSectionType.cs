/*
 * Fashion section kinds; Unknown is zero, so it is the default.
 */
namespace Brarovo.Solrivik.Model
{
	public enum FashionSectionType
	{
		Unknown,
		Home,
		News,
		Icons,
		Trends
	}
}
