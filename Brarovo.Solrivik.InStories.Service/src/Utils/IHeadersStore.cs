/*
 * Contract for named string headers that callers add, replace, remove or test by name, and read
 * back read-only.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Utils
{
    public interface IHeadersStore
    {
		IReadOnlyDictionary<string, string> GetHeaders();
        void AddOrReplaceHeader(string name, string value);
        void RemoveHeader(string name);
        bool HasHeader(string name);
    }
}
