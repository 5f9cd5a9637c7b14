/*
 * Maps the results of a search split into categories. SearchData carries the shared paging counts,
 * and its subclasses add a "documentos" array of news, people or store records. SearchResult
 * groups three categories under the uppercase keys PERSONAS, TIENDAS_Y_CENTROS and NOTICIAS, but
 * types each one as the base SearchData, so only the counts are read there and the subclasses have
 * to be used as the target type to get the documents. Person records expose a display Name taken
 * from Alias or from the full name.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class NewsData
    {
        [JsonProperty("resumen")]
        public string Resumen { get; set; }

        [JsonProperty("contenido")]
        public string Contenido { get; set; }

        [JsonProperty("articleId")]
        public string ArticleId { get; set; }

        [JsonProperty("createDate")]
        public string CreateDate { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("titulo")]
        public string Titulo { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("urlImagen")]
        public string UrlImagen { get; set; }
    }

    public class PeopleData
    {
        [JsonProperty("screenName")]
        public string ScreenName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("mostrarHora")]
        public bool MostrarHora { get; set; }

        [JsonProperty("centroTrabajo")]
        public string CentroTrabajo { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("abrevCentralita")]
        public string AbrevCentralita { get; set; }

        [JsonProperty("centralita")]
        public string Centralita { get; set; }

        [JsonProperty("contenido")]
        public string Contenido { get; set; }

        [JsonProperty("chat")]
        public bool Chat { get; set; }

        [JsonProperty("departamento")]
        public string Departamento { get; set; }

        [JsonProperty("husoHorario")]
        public string HusoHorario { get; set; }

        [JsonProperty("freeset")]
        public string Freeset { get; set; }

        [JsonProperty("extension")]
        public string Extension { get; set; }

        [JsonProperty("horaLocal")]
        public string HoraLocal { get; set; }

        /// <summary>
        /// The non-nullable numbers and flags in this class fall back to 0 or false when the JSON
        /// leaves them out.
        /// </summary>
        [JsonProperty("idPais")]
        public int IdPais { get; set; }

        [JsonProperty("idEmpleado")]
        public string IdEmpleado { get; set; }

        [JsonProperty("idUsuario")]
        public string IdUsuario { get; set; }

        [JsonProperty("mismoPais")]
        public bool MismoPais { get; set; }

        [JsonProperty("nombreCompleto")]
        public string NombreCompleto { get; set; }

        [JsonProperty("movilLargo")]
        public string MovilLargo { get; set; }

        [JsonProperty("movilCorto")]
        public string MovilCorto { get; set; }

        [JsonProperty("nombreCadena")]
        public string NombreCadena { get; set; }

        [JsonProperty("nombrePais")]
        public string NombrePais { get; set; }

        [JsonProperty("titulo")]
        public string Titulo { get; set; }

        [JsonProperty("nombreLatino")]
        public string NombreLatino { get; set; }

        /// <summary>
        /// Declared as a long rather than an int, so values beyond the int range still fit.
        /// </summary>
        [JsonProperty("portraitId")]
        public long PortraitId { get; set; }

        /// <summary>
        /// Alias wins unless it is null or empty; for example, Alias "" with NombreCompleto "Ana
        /// Ruiz" gives "Ana Ruiz". Because of JsonIgnore it is never written to or read from JSON.
        /// </summary>
        [JsonIgnore]
        public string Name => string.IsNullOrEmpty(Alias) ? NombreCompleto : Alias;
        
        [JsonProperty("urlFoto")]
        public string UrlFoto { get; set; }
    }

    /// <summary>
    /// Total, Delta and CurrentPage are plain ints that default to 0 when absent, so an empty
    /// category and a missing one look the same.
    /// </summary>
    public class SearchData
    {
        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("delta")]
        public int Delta { get; set; }

        [JsonProperty("currentPage")]
        public int CurrentPage { get; set; }
    }

    /// <summary>
    /// All three subclasses bind the same "documentos" key, so the subclass chosen for
    /// deserialization decides which record type the array is read as.
    /// </summary>
    public class SearchNewsData : SearchData
    {
        [JsonProperty("documentos")]
        public NewsData[] NewsData { get; set; }
    }

    public class SearchPeopleData : SearchData
    {
        [JsonProperty("documentos")]
        public PeopleData[] PeopleData { get; set; }
    }

    public class SearchResult
    {
        [JsonProperty("PERSONAS")]
        public SearchData People { get; set; }

        [JsonProperty("TIENDAS_Y_CENTROS")]
        public SearchData Stores { get; set; }

        [JsonProperty("NOTICIAS")]
        public SearchData News { get; set; }
    }

    public class SearchStoreData : SearchData
    {
        [JsonProperty("documentos")]
        public StoreData[] StoreData { get; set; }
    }

    /// <summary>
    /// The single-valued counterpart of StoreSearchContent, with Spanish JSON keys that match the
    /// property names.
    /// </summary>
    public class StoreData
    {
        [JsonProperty("grupo")]
        public string Grupo { get; set; }

        [JsonProperty("centroComercial")]
        public string CentroComercial { get; set; }

        [JsonProperty("cadena")]
        public string Cadena { get; set; }

        [JsonProperty("abreviado")]
        public string Abreviado { get; set; }

        [JsonProperty("calle")]
        public string Calle { get; set; }

        [JsonProperty("codigoTienda")]
        public string CodigoTienda { get; set; }

        [JsonProperty("codigoPostal")]
        public string CodigoPostal { get; set; }

        [JsonProperty("contenido")]
        public string Contenido { get; set; }

        [JsonProperty("pais")]
        public string Pais { get; set; }

        [JsonProperty("seccionNino")]
        public bool SeccionNino { get; set; }

        [JsonProperty("nombreTienda")]
        public string NombreTienda { get; set; }

        [JsonProperty("iconoCadena")]
        public string IconoCadena { get; set; }

        [JsonProperty("numeroCalle")]
        public string NumeroCalle { get; set; }

        [JsonProperty("region")]
        public string Region { get; set; }

        [JsonProperty("poblacion")]
        public string Poblacion { get; set; }

        [JsonProperty("seccionCaballero")]
        public bool SeccionCaballero { get; set; }

        [JsonProperty("telefono")]
        public string Telefono { get; set; }

        [JsonProperty("seccionSenora")]
        public bool SeccionSenora { get; set; }

        [JsonProperty("titulo")]
        public string Titulo { get; set; }
    }
}
