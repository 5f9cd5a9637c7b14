using System.Globalization;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Reads the app and device cultures and sets the app culture; automatic marks whether it
    /// follows the device.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo InitCultureInfo();

        CultureInfo GetCurrentCultureInfo();

        void SetCurrentCultureInfo(CultureInfo cultureInfo, bool automatic); // set the Culture for the app and resource files.

        CultureInfo GetCurrentCultureDevice();   // getCurrent Culture device
    }}
