using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Captcha solution.
    /// Respuesta a un captcha.
    /// </summary>
    public abstract class CaptchaSolution
    {
        /// <summary>
        /// Gets the solution values with his identifiers.
        /// El diccionario correspondencia del tipo de captcha con los parámetros requeridos por éste
        /// </summary>
        /// <returns>The solution values.</returns>
        public abstract IDictionary<string, string> GetSolutionValues();
    }
}
