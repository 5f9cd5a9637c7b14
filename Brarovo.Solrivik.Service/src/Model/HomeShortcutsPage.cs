/*
 * Unwraps a JSON object whose "nodes" array holds the HomeShortcut entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class HomeShortcutsPage
    {
        [JsonProperty("nodes")]
        public IList<HomeShortcut> HomeShortcuts { get; set; }
    }
}
