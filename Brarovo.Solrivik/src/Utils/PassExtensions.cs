/*
 * Turns a stored pass into a PassbookItem, falling back to PassbookItem.Empty unless the pass
 * exists and has both a serial number and a non-empty barcode message.
 */
using Brarovo.Solrivik.Model;
using GarroRia.Plugin.Pkpass.Model.Db;

namespace Brarovo.Solrivik.Utils
{
    public static class PassExtensions
    {
        public static PassbookItem CreatePassbookItem(this Pass pass)
        {
            PassbookItem passbookItem = PassbookItem.Empty;

            // Both checks must hold; a pass with a serial number but no barcode message still
            // yields Empty.
            if (pass != null && !string.IsNullOrEmpty(pass.SerialNumber))
            {
                if (!string.IsNullOrEmpty(pass.PassBook?.Barcode?.Message))
                {
                    passbookItem = new PassbookItem(
                        pass.SerialNumber,
                        pass.PassBook.Barcode.Message,
                        pass.Title,
                        pass.PassBook.ExpirationDate);
                }
            }

            return passbookItem;
        }
    }
}
