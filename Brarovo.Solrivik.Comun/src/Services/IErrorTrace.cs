using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Error sent to analytics together with its custom properties.
    /// </summary>
    public interface IErrorTrace
    {
        /// <summary>
        /// Excepcion encontrada
        /// </summary>
        Exception Exception { get; }

        /// <summary>
        /// Propiedades personalizadas que hay que enviar a los analytics
        /// </summary>
        IDictionary<string, string> Properties { get; }
    }
}
