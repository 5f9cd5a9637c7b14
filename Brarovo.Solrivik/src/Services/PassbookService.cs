using System;
using System.IO;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Factory;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Utils;
using GarroRia.Plugin.Pkpass;

namespace Brarovo.Solrivik.Services
{
    /// <summary>
    /// The QR card's pass (pkpass) through 015's PassManager: downloads and saves it (its serial
    /// number is kept in the preferences), reads the saved one, and updates it from its web
    /// service. The device tells where the passes are stored (IPassbookHelpers) and shows the
    /// updated pass outside the app (INativePassbookNotifier, optional).
    /// </summary>
    public static class PassbookService
    {
        const string DATABASE_FILE_NAME = "passbook.db3";

        static readonly Logger log = LoggerFactory.GetLogger(typeof(PassbookService));
        static readonly IHttpClientFactory httpClientFactory = new HttpClientFactory();

        static INativePassbookNotifier notifier;

        public static void Initialize(IPassbookHelpers passbookHelpers, INativePassbookNotifier nativePassbookNotifier)
        {
            Configuration.DataBasePath = passbookHelpers.GetDbFilePath(DATABASE_FILE_NAME);
            Configuration.PkpassFolderPath = passbookHelpers.GetPkpassFolderPath();
            Configuration.DeviceId = PlatformService.GetDeviceUid();
            notifier = nativePassbookNotifier;
        }

        /// <summary>
        /// Downloads the pass at pkpassUrl and saves it (replacing the saved one with the same
        /// serial number); Empty when it cannot be read.
        /// </summary>
        public static async Task<PassbookItem> SavePassbookAsync(string pkpassUrl)
        {
            var client = httpClientFactory.Default();
            var pkpass = await client.GetByteArrayAsync(RouterUtils.GetUriFromPath(pkpassUrl));

            string serialNumber;
            using (var stream = new MemoryStream(pkpass))
            {
                serialNumber = PassManager.SaveAndRegister(stream);
            }

            if (string.IsNullOrEmpty(serialNumber))
            {
                return PassbookItem.Empty;
            }

            PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.PASSBOOK_SERIAL_NUMBER, serialNumber);
            var passbookItem = await GetPassbookAsync(serialNumber);
            notifier?.UpdateWidget(passbookItem);
            return passbookItem;
        }

        /// <summary>
        /// The saved pass with that serial number; Empty when there is none.
        /// </summary>
        public static async Task<PassbookItem> GetPassbookAsync(string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                return PassbookItem.Empty;
            }

            try
            {
                return (await PassManager.GetPassAsync(serialNumber)).CreatePassbookItem();
            }
            catch (InvalidOperationException)
            {
                // No saved pass has that serial number.
                return PassbookItem.Empty;
            }
        }

        /// <summary>
        /// Asks the pass's web service for a newer version of the saved pass, saves it, and gives
        /// the pass as it is now.
        /// </summary>
        public static async Task<PassbookItem> UpdatePassbookAsync(string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                return PassbookItem.Empty;
            }

            try
            {
                await PassManager.CheckUpdatesAndSave(await PassManager.GetPassAsync(serialNumber));
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }

            var passbookItem = await GetPassbookAsync(serialNumber);
            notifier?.UpdateWidget(passbookItem);
            return passbookItem;
        }
    }
}
