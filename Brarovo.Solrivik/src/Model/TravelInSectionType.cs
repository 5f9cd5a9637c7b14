/*
 * Travel section kinds; Unknown is zero and serves as the default.
 */
namespace Brarovo.Solrivik.Model
{
	public enum TravelInSectionType
	{
		Unknown,
		EatIn,
		FeelIn,
		StayIn,
		VisitIn
	}
}
