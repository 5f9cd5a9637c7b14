using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// J captcha solution.
    /// Requerido cuando el captcha es de tipo JCaptcha
    /// Encapsulate JCaptcha solution values.
    /// </summary>
    public class JCaptchaSolution : CaptchaSolution
    {
        /// <summary>
        /// Gets the type.
        /// se requiere pasar los valores en los atributos de encoding para host call
        /// y no en nombres como JSON-BODY.
        /// </summary>
        /// <value>The type.</value>
        public string Type 
        { 
            // All properties are set only in the constructor, so a solution cannot change once
            // built.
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
        /// Gets the uid.
        /// Identificador único del captcha
        /// </summary>
        /// <value>The uid.</value>
        public string Uid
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
        /// Initializes a new instance of the <see cref="T:Brarovo.Solrivik.Comun.Model.JCaptchaSolution"/> class.
        /// </summary>
        /// <param name="uid">Uid lik identificador unico del JCaptcha.</param>
        /// <param name="userResponse">Respuesta del usuario al captcha.</param>
        /// <param name="countryCode">Codigo del pais para host call</param>
        public JCaptchaSolution(string uid, string userResponse, string countryCode)
        {
            // The answer is keyed by this field name, not by "token". ReCaptchaSolution uses a
            // different key.
            Type = "recaptcha_response_field";
            Token = userResponse;
            Uid = uid;
            CountryCode = countryCode;
        }

        /// <summary>
        /// Gets the solution values with his identifiers.
        /// </summary>
        /// <returns>The solution values.</returns>
        public override IDictionary<string, string> GetSolutionValues()
        {
            // Example: ("u1", "abc", "ES") gives {"recaptcha_response_field": "abc", "uid": "u1",
            // "countryCode": "ES"}. Dictionary.Add throws on a duplicate key, so Type must stay
            // non-null and differ from "uid" and "countryCode". Null values are accepted.
            var solution = new Dictionary<string, string>();
            solution.Add(Type, Token);
            solution.Add("uid", Uid);
            solution.Add("countryCode", CountryCode);
            return solution;
        }
    }
}
