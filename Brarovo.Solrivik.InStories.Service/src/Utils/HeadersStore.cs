using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Brarovo.Solrivik.InStories.Service.Utils
{
    /// <summary>
    /// Headers the InStories services add to every request (for example the impersonation
    /// header), kept in memory for as long as the instance lives.
    /// </summary>
    public class HeadersStore : IHeadersStore
    {
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public IReadOnlyDictionary<string, string> GetHeaders()
        {
            return new ReadOnlyDictionary<string, string>(new Dictionary<string, string>(headers));
        }

        public void AddOrReplaceHeader(string name, string value)
        {
            headers[name] = value;
        }

        public void RemoveHeader(string name)
        {
            headers.Remove(name);
        }

        public bool HasHeader(string name)
        {
            return headers.ContainsKey(name);
        }
    }
}
