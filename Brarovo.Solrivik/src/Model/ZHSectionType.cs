/*
 * Section kinds for ZH; Home, not Unknown, is zero and the default.
 */
namespace Brarovo.Solrivik.Model
{
	public enum ZHSectionType
	{	
		Home,
		Stays,
		CustomerCare,
		Trends,
		Sustainability,
		Unknown,
		WelcomeHome
	}
}
