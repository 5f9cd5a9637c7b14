using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Channel
    /// Canal seleccionado por el usuario al acceder a la compra
    /// </summary>
    public class Channel
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// Identificador único del Canal.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty("id")]
        public string Id
        {
            // Read from the JSON field "id". It stays null if the field is absent.
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the order.
        /// Orden de prioridad del canal.
        /// </summary>
        /// <value>The order.</value>
        [JsonProperty("order")]
        public int Order
        {
            // Read from the JSON field "order". It stays 0 if the field is absent.
            set;
            get;
        }
    }
}
