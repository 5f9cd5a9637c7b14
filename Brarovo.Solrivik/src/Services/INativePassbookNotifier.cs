using Brarovo.Solrivik.Model;

namespace Brarovo.Solrivik.Services
{
    /// <summary>
    /// Device side of the pass: shows the updated pass outside the app (the QR widget).
    /// </summary>
    public interface INativePassbookNotifier
    {
        void UpdateWidget(PassbookItem passbookItem);
    }
}
