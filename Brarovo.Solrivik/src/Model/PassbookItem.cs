using System;
using System.Globalization;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The saved pass (pkpass) shown as the QR card: its serial number, the barcode message, its
    /// title and expiration. Empty stands for no pass.
    /// </summary>
    public class PassbookItem
    {
        public static readonly PassbookItem Empty = new PassbookItem(null, null, null, (DateTime?)null);

        public PassbookItem(string serialNumber, string barCode, string title, DateTime? expirationDate)
        {
            SerialNumber = serialNumber;
            BarCode = barCode;
            Title = title;
            ExpirationDate = expirationDate;
        }

        /// <summary>
        /// The expiration as ExpirationDateToString writes it (round-trip format); an empty or
        /// unreadable text means no expiration.
        /// </summary>
        public PassbookItem(string serialNumber, string barCode, string title, string expirationDate)
            : this(serialNumber, barCode, title, DateTime.TryParse(expirationDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date) ? date : (DateTime?)null)
        {
        }

        public string SerialNumber { get; }

        public string BarCode { get; }

        public string Title { get; }

        public DateTime? ExpirationDate { get; }

        public bool IsExpired => ExpirationDate.HasValue && ExpirationDate.Value < DateTime.Now;

        public string ExpirationDateToString()
        {
            return ExpirationDate?.ToString("o", CultureInfo.InvariantCulture);
        }
    }
}
