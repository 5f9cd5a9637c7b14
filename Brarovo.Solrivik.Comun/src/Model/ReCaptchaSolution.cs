using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Recaptcha solution.
    /// Requerido cuando el captcha es de tipo reCaptcha
    /// Encapsulate reCaptcha solution values.
    /// </summary>
    public class ReCaptchaSolution : CaptchaSolution
    {
        /// <summary>
        /// Gets the type.
        /// se requiere pasar los valores en los atributos de encoding para host call
        /// y no en nombres como JSON-BODY.
        /// </summary>
        /// <value>The type.</value>
        public string Type 
        { 
            get; 
            private set;
        }

        /// <summary>
        /// Gets the token.
        /// Solucion del captcha.
        /// </summary>
        /// <value>The token.</value>
        public string Token 
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the code of the country.
        /// </summary>
        /// <value>The code of the country.</value>
        public string CountryCode 
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Brarovo.Solrivik.Comun.Model.ReCaptchaSolution"/> class.
        /// </summary>
        /// <param name="Token">Token lik solución del reCaptcha.</param>
        /// <param name="CountryCode">Codigo del pais para host call</param>
        public ReCaptchaSolution(string Token, string CountryCode)
        {
            // This key tells reCAPTCHA answers apart from the image captcha. The solution carries
            // no uid entry.
            Type = "g-recaptcha-response";
            // The parameters share the property names, so "this." is required. Without it, each
            // parameter would assign to itself and the properties would stay null.
            this.Token = Token;
            this.CountryCode = CountryCode;
        }

        /// <summary>
        /// Gets the solution values with his identifiers.
        /// </summary>
        /// <returns>The solution values.</returns>
        public override IDictionary<string, string> GetSolutionValues()
        {
            // Example: ("tok", "ES") gives {"g-recaptcha-response": "tok", "countryCode": "ES"}.
            // Type and "countryCode" must differ, because Add throws on duplicates.
            var solution = new Dictionary<string, string>();
            solution.Add(Type, Token);
            solution.Add("countryCode", CountryCode);
            return solution;
        }
    }
}
