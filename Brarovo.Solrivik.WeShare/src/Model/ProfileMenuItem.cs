using System;

namespace Brarovo.Solrivik.WeShare.Model
{
    /// <summary>
    /// An entry of the WeShare profile menu: its text and the page WSRootPage opens for it, with
    /// the parameters that page takes.
    /// </summary>
    public class ProfileMenuItem
    {
        public string Name { get; set; }

        public Type Page { get; set; }

        public string Parameters { get; set; }
    }
}
