using System;

namespace Brarovo.Solrivik.Services
{
    /// <summary>
    /// The links of web content that the app answers itself (gap-iab pages and files, WhatsApp,
    /// maps, phone, SMS, mail, market, downloadable files) instead of the web view loading them.
    /// The platform's web views and link labels ask it for every tapped link.
    /// </summary>
    public interface IActionableUriService
    {
        bool ContainsAppAction(Uri uri);

        bool ContainsDownloadableFile(Uri uri);

        void ExecuteAppAction(Uri uri);
    }
}
