using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    /// <summary>
    /// Clase para contruir la petición de los hashtags.
    /// </summary>
    public class HashtagsRequest : GraphQLRequest
    {
        /// <summary>
        /// Número de hashtags por página.
        /// </summary>
        public int Count { get; }

        /// <summary>
        /// Posición desde la que se quiere empezar la búsqueda.
        /// </summary>
        public int Offset { get; private set; }

        /// <summary>
        /// Filtro por el que se desean buscar los hashtags.
        /// </summary>
        public string Filter { get; }

        /// <summary>
        /// Query de búsqueda de los hashatgs.
        /// </summary>
        public override string Query =>
            @"query ($filter: String, $count: Int!, $offset: Int!) {
                          tags(count: $count, offset: $offset, searchTerms: {terms: $filter}) {
                            id
                            name
                          }
                        }";

        /// <summary>
        /// Variables que se han de sustituir en la query de búsqueda de los hashatgs.
        /// </summary>
        public override object Variables => new
        {
            filter = this.Filter,
            count = this.Count.ToString(),
            offset = this.Offset.ToString()
        };

        /// <summary>
        /// Only the two-argument constructor calls this, so every request starts at offset 0 and
        /// later pages come only from IncrementPage.
        /// </summary>
        private HashtagsRequest(string filter, int count, int offset)
        {
            // A null or empty filter becomes an empty string, so the filter variable is never sent
            // as null. Lowercasing follows the current culture.
            this.Filter = string.IsNullOrEmpty(filter) ? string.Empty : filter.ToLower();
            this.Count = count;
            this.Offset = offset;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filter">Filtro por el que se desean buscar los hashtags.</param>
        /// <param name="count">Número máximo de hashtags que nos tiene que devolver.</param>
        public HashtagsRequest(string filter, int count) : this(filter, count, 0) { }

        /// <summary>
        /// Método para incrementar la página de búsqueda.
        /// </summary>
        public void IncrementPage()
        {
            // Advances by one page size: with Count 20 the offset goes 0, 20, 40. A Count of 0
            // never moves it.
            this.Offset += this.Count;
        }
    }
}
