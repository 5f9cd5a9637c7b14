using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Clase que define las propiedades basicas de los resultados de una peticion al api de search.
    /// </summary>
    public class BaseSearch
    {
        /// <summary>
        /// Total
        /// </summary>
        public int Total { get; }

        /// <summary>
        /// Delta
        /// </summary>
        public int Delta { get; }
        
        /// <summary>
        /// Pagina actual
        /// </summary>
        public int CurrentPage { get; }

        /// <summary>
        /// Values are fixed at construction and have no setters, so a new page of results needs a
        /// new instance.
        /// </summary>
        public BaseSearch(int total, int delta, int currentPage)
        {
            this.Total = total;
            this.Delta = delta;
            this.CurrentPage = currentPage;
        }
    }

    /// <summary>
    /// Clase que modela la informacion de una noticia dentro del resultado de la peticion de una busqueda.
    /// </summary>
    public class NewSearch
    {
        /// <summary>
        /// Contenido resumido de la noticia.
        /// </summary>
        public string Resumen { get; set; }
        /// <summary>
        /// Contenido entero de la noticia.
        /// </summary>
        public string Contenido { get; set; }
        /// <summary>
        /// Id de la noticia.
        /// </summary>
        public string ArticleId { get; set; }
        /// <summary>
        /// Fecha de creación de la noticia.
        /// </summary>
        public string CreateDate { get; set; }
        /// <summary>
        /// Tipo de noticia.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Titulo de la noticia.
        /// </summary>
        public string Titulo { get; set; }
        /// <summary>
        /// Url de la noticia
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// Url de la imagen.
        /// </summary>
        public string UrlImagen { get; set; }
        /// <summary>
        /// Url de la noticia
        /// </summary>
        public string LinkMobile { get; set; }
    }

    /// <summary>
    /// Clase que modela la informacion que define una persona en el resultado de la busqueda
    /// </summary>
    public class PersonSearch
    {
        /// <summary>
        /// Nombre de usuario perteneciente a Daldator
        /// </summary>
        public string ScreenName { get; set; }

        /// <summary>
        /// Email de la persona
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Nombre del centro de trabajo.
        /// </summary>
        public string CentroTrabajo { get; set; }

        /// <summary>
        /// El alias del usuario (en caso de que tenga).
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// La centralita de referencia.
        /// </summary>
        public string Centralita { get; set; }

        /// <summary>
        /// El departamento al que pertenece.
        /// </summary>
        public string Departamento { get; set; }

        /// <summary>
        /// Stored as received from the search reply; no conversion or validation is applied here.
        /// </summary>
        public string Freeset { get; set; }
        /// <summary>
        /// La extensión de telefono de escritorio.
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// La hora local en su ciudad
        /// </summary>
        public string HoraLocal { get; set; }

        /// <summary>
        /// Identificador interno del pais.
        /// </summary>
        public int IdPais { get; set; }

        /// <summary>
        /// Identificador de empleado.
        /// </summary>
        public string IdEmpleado { get; set; }

        /// <summary>
        /// Identificador de usuario.
        /// </summary>
        public string IdUsuario { get; set; }

        /// <summary>
        /// Nombre completo incluido los apellidos
        /// </summary>
        public string NombreCompleto { get; set; }

        /// <summary>
        /// Kept as a string so leading zeros or prefixes in the number are not lost.
        /// </summary>
        public string MovilLargo { get; set; }

        /// <summary>
        /// Like MovilLargo, held as a plain string and never parsed here.
        /// </summary>
        public string MovilCorto { get; set; }

        /// <summary>
        /// Held as a plain string alongside the country fields, with no lookup done here.
        /// </summary>
        public string NombreCadena { get; set; }
        /// <summary>
        /// Nombre del pais.
        /// </summary>
        public string NombrePais { get; set; }

        /// <summary>
        /// Nombre localizado del pais.
        /// </summary>
        public string NombreLatino { get; set; }

        /// <summary>
        /// URL de la foto.
        /// </summary>
        public string UrlFoto { get; set; }

        /// <summary>
        /// Devuelve el nombre de la persona.
        /// </summary>
        public string Name
        {
            // Computed on each read and never stored, so changing Alias or NombreCompleto changes
            // the result at once.
            get  
            { 
                // A null or empty alias falls back to the full name; a whitespace-only alias is
                // still returned as the name.
                if(!string.IsNullOrEmpty(this.Alias))
                {
                    return this.Alias;
                }
                // May return null when there is no alias and no full name.
                return this.NombreCompleto;
            }
        }
    }

    /// <summary>
    /// Clase que recoge la informacion de un centro de trabajo dentro del resultado de la peticion de busqueda.
    /// </summary>
    public class StoreSearch
    {
        /// <summary>
        /// Plain string field of the store result, filled by whoever builds the object.
        /// </summary>
        public string Grupo { get; set; }

        /// <summary>
        /// Plain string field; empty or null values are passed through unchanged.
        /// </summary>
        public string CentroComercial { get; set; }
        /// <summary>
        /// La cadena en la que se encuentra el centro de trabajo.
        /// </summary>
        public string Cadena { get; set; }
        /// <summary>
        /// El nomemclatudo abreviado del centro de trabajo
        /// </summary>
        public string Abreviado { get; set; }
        /// <summary>
        /// Calle a la que pertenece
        /// </summary>
        public string Calle { get; set; }
        /// <summary>
        /// El codigo numrico del centro de trabajo
        /// </summary>
        public string CodigoTienda { get; set; }

        /// <summary>
        /// El codigo postal.
        /// </summary>
        public string CodigoPostal { get; set; }
        /// <summary>
        /// La descripcion del centro de trabajo
        /// </summary>
        public string Contenido { get; set; }
        /// <summary>
        /// El pais en el que se encuentra.
        /// </summary>
        public string Pais { get; set; }

        /// <summary>
        /// Si es true la tienda esta en la seccion Nino
        /// </summary>
        public bool SeccionNino { get; set; }

        /// <summary>
        /// Icono que representa a la cadena
        /// </summary>
        public string IconoCadena { get; set; }

        /// <summary>
        /// El numero de la calle.
        /// </summary>
        public string NumeroCalle { get; set; }

        /// <summary>
        /// La comunidad a la que pertenece.
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// La poblacion a la que pertenece.
        /// </summary>
        public string Poblacion { get; set; }

        /// <summary>
        /// Si es true la tienda esta en la seccion de Hombres.
        /// </summary>
        public bool SeccionCaballero { get; set; }

        /// <summary>
        /// El telefono de la tienda.
        /// </summary>
        public string Telefono { get; set; }

        /// <summary>
        /// Si es true la tienda esta en la seccion de Mujer.
        /// </summary>
        public bool SeccionSenora { get; set; }
    }

    /// <summary>
    /// Una pagina de resultados de busqueda: el total de resultados y la posicion de la pagina.
    /// </summary>
    public class PagedSearch
    {
        /// <summary>
        /// Total de resultados de la busqueda.
        /// </summary>
        public int Total { get; }

        /// <summary>
        /// Posicion del primer resultado de la pagina.
        /// </summary>
        public int Offset { get; }

        public PagedSearch(int total, int offset)
        {
            this.Total = total;
            this.Offset = offset;
        }
    }

    /// <summary>
    /// Pagina de noticias encontradas.
    /// </summary>
    public class NewsSearch : PagedSearch
    {
        public IList<NewSearch> News { get; set; }

        public NewsSearch(int total, int offset) : base(total, offset)
        {
        }
    }

    /// <summary>
    /// Pagina de personas encontradas.
    /// </summary>
    public class PersonsSearch : PagedSearch
    {
        public IList<PersonSearch> Persons { get; set; }

        public PersonsSearch(int total, int offset) : base(total, offset)
        {
        }
    }

    /// <summary>
    /// Pagina de tiendas encontradas.
    /// </summary>
    public class StoresSearch : PagedSearch
    {
        public IList<StoreSearch> Stores { get; set; }

        public StoresSearch(int total, int offset) : base(total, offset)
        {
        }
    }
}
