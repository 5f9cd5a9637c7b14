/*
 * Drives a cookie consent banner and preference center: it initializes SDK data, closes the
 * banner, accepts or rejects everything, saves per-category choices, and reports whether a
 * category is accepted.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
	public interface ISolviTroService
    {
        void InitOTSDKData();
        void CloseBanner();
        void AcceptAllCookiesBanner();
        void RejectAllCookiesBanner();
        void SaveChangesPrefCenter(Dictionary<string,bool> preferences);
        void AcceptAllCookiesPrefCenter();
        void RejectAllCookiesPrefCenter();
        bool IsAcceptCategory(string categoryId);
    }
}
