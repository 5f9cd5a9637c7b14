using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using System.Linq;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Model
{
    /// <summary>
    /// Modelo de respuesta tras publicar uno de los contenidos de GRAPHQL
    /// </summary>
    public class ContentPublishResponse
    {
        /// <summary>
        /// Booleano que indica si se publicó correctamente
        /// </summary>
        public bool Success { get; }
        /// <summary>
        /// Indica que contiene palabras prohibidas
        /// </summary>
        public bool ContainsForbiddenWords { get; }
        /// <summary>
        /// Modelo del contenido recibido del servidor
        /// </summary>
        public PostContent Content { get; }

        /// <summary>
        /// Crea un nuevo objeto del tipo <see cref="ContentPublishResponse"/>
        /// </summary>
        /// <param name="response">Objeto proveniente del servidor en el que se puede leer la respuesta tras la publicación de contenidos</param>
        public ContentPublishResponse(IGraphQLResponse<PostContent> response)
        {
            // Success needs a non-null response, non-null data and no errors; any other
            // combination is treated as a failed publication.
            if (response != null
                && response.Data != null
                && response.Errors.IsNullOrEmpty())
            {
                Success = true;
                Content = response.Data;
            }
            else
            {
                // On failure Content stays null. If the response itself is null, ExtractErrors is
                // called on a null reference, so its behaviour with null decides whether this
                // throws.
                Success = false;
                // Only a coded error with code "1200" marks the content as containing forbidden
                // words; other errors leave the flag false.
                ContainsForbiddenWords = response.ExtractErrors()
                    .Any(e => e.IsCodedError && e.Code == CodeError.GECO_FORBIDDEN_WORD_ERROR.ToString());
            }
        }

        /// <summary>
        /// Crea un nuevo objeto del tipo <see cref="ContentPublishResponse"/>
        /// </summary>
        /// <param name="backendException">Excepción proveniente del servidor en el que se lee el error seguramente relacionado con palabras prohibidas</param>
        public ContentPublishResponse(BackendException backendException)
        {
            // Content is never set by this constructor, so callers must check Success before
            // reading it.
            Success = false;
            // A null exception or null response data yields false rather than throwing; only code
            // "1200" sets the flag.
            ContainsForbiddenWords = backendException?.ResponseData?.Code == CodeError.GECO_FORBIDDEN_WORD_ERROR.ToString();
        }

        /// <summary>
        /// Define como se evalua el objeto del tipo <see cref="ContentPublishResponse"/>
        /// </summary>
        /// <param name="response">Objeto que se quiere analizar</param>
        public static implicit operator bool(ContentPublishResponse response)
        {
            // Throws if response is null, because the conversion reads Success without a null
            // check.
            return response.Success;
        }
    }
}
