/*
 * JSON request shapes for candidate searches and registration, with English property names over
 * Spanish JSON keys, plus a closed set of result-type values. CandidateCriteriaOffersFilter
 * extends the area and market filter with job, chain and city id lists and an offset.
 */
using System;
using System.Collections.Generic;

using Brarovo.Solrivik.Comun.Utils;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class CandidateCriteriaFilter
    {
        [JsonProperty("areaIds")]
        public IEnumerable<string> AreaIds { get; set; }

        [JsonProperty("mercadoIds")]
        public IEnumerable<string> MarketIds { get; set; }
    }

    public class CandidateCriteriaOffersFilter : CandidateCriteriaFilter
    {
        [JsonProperty("puestoIds")]
        public IEnumerable<string> JobIds { get; set; }

        [JsonProperty("cadenaIds")]
        public IEnumerable<string> ChainIds { get; set; }

        [JsonProperty("ciudadIds")]
        public IEnumerable<string> CityIds { get; set; }

        /// <summary>
        /// Offset is a long that defaults to 0, and no null handling applies to it, so it is
        /// serialized even when never set.
        /// </summary>
        [JsonProperty("offset")]
        public long Offset { get; set; }
    }

    public class CandidateRegisterFilter
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("nombre")]
        public string Nombre { get; set; }

        /// <summary>
        /// Only the "apellido1" key is mapped; this type has no other surname key.
        /// </summary>
        [JsonProperty("apellido1")]
        public string Apellido { get; set; }

        [JsonProperty("mercadoId")]
        public string MercadoId { get; set; }

        [JsonProperty("regionId")]
        public string RegionId { get; set; }

        [JsonProperty("provinciaId")]
        public string ProvinciaId { get; set; }

        [JsonProperty("ciudadId")]
        public string CiudadId { get; set; }

        [JsonProperty("prefijoId")]
        public string PrefijoId { get; set; }

        [JsonProperty("telefono")]
        public string Telefono { get; set; }

        [JsonProperty("lang")]
        public string Lang { get; set; }
    }

    /// <summary>
    /// Works as a string-backed enum: the constructor is private, so the four static instances are
    /// the only values, and each keeps its string in Type.
    /// </summary>
    public class ResultType
    {
        public static readonly ResultType Employees = new ResultType("EMPLEADOS");
        public static readonly ResultType People = new ResultType("PERSONAS");
        public static readonly ResultType News = new ResultType("NOTICIAS");
        public static readonly ResultType Stores = new ResultType("TIENDAS_Y_CENTROS");

        public string Type { get; private set; }

        private ResultType(string type)
        {
            Type = type;
        }
    }
}
