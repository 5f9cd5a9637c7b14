using System;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.Utils
{
    /// <summary>
    /// The callback of a link that has no app action: it does nothing.
    /// </summary>
    public class EmptyCallback : IWebCallback
    {
        public string Identifier => string.Empty;

        public Action<object> Action => data => { };
    }
}
