/*
 * Declares one method returning a map image string for a latitude and longitude.
 */
namespace Brarovo.Solrivik.Tablon.Service.Services
{
    public interface IMapService
    {
        string GetImageMap(double latitude, double longitude);
    }
}
