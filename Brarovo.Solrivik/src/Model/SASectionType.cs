/*
 * Section kinds for SA; Unknown is zero and the default value.
 */
namespace Brarovo.Solrivik.Model
{
	public enum SASectionType
	{
		Unknown,
		Home,
		Collections,
		CustomerExperience,
		Trends,
		Lifestyle
	}
}
