using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Named analytics event.
    /// </summary>
    public interface IEventTrace
    {
        string Name { get; }

        /// <summary>
        /// Propiedades personalizadas que hay que enviar a los analytics
        /// </summary>
        IDictionary<string, string> Properties { get; }
    }
}
