using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// J captcha challenge.
    /// Se codifica en JSON es una Captha de Imagen 
    /// </summary>
    public class JCaptchaChallenge
    {
        /// <summary>
        /// Gets or sets the uid.
        /// code text image as specified in imageBase64 value.
        /// View a picture to get this value.
        /// Identificador único del captcha.
        /// </summary>
        /// <value>The uid.</value>
        [JsonProperty("uid")]
        public string Uid
        {
            // Read from the JSON field "uid". The public setter lets Json.NET fill it.
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the image.
        /// Image captcha con el contenido en Base64
        /// </summary>
        /// <value>The image.</value>
        [JsonProperty("image")]
        public string Image
        {
            // The captcha image as a Base64 string from the JSON field "image". It is not decoded
            // here.
            set;
            get;
        }
    }
}
