using System.Collections.Generic;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Utils
{
    /// <summary>
    /// State of the INET session shared by its pages.
    /// </summary>
    public static class InetGlobals
    {
        /// <summary>
        /// The main menu of the signed-in user, loaded at start; null when signed out.
        /// </summary>
        public static IList<InetMenuItem> Menu { get; set; }

        /// <summary>
        /// True while the root page shows a page other than the home as its first page (opened
        /// from a link), so going back leads to the home.
        /// </summary>
        public static bool HasFirstInitialPage { get; set; }
    }
}
