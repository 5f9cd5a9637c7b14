/*
 * Contract for recording, per city id, whether a city has been opened.
 */
namespace Brarovo.Solrivik.Services
{
	public interface ITravelInCityService
	{
		bool CityHasBeenOpened(string cityId);

		void SetCityAsOpened(string cityId);
	}
}
