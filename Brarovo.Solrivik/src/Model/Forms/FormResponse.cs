/*
 * Pairs a form's content input with its media parts so both travel as one result; both are set
 * once in the constructor and have no setters.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model.Forms
{
    public class FormResponse
    {
        public IEnumerable<MediaPart> MediaParts { get; }
        public ContentInput ContentInput { get; }
        public FormResponse(ContentInput contentInput, IEnumerable<MediaPart> mediaParts)
        {
            ContentInput = contentInput;
            MediaParts = mediaParts;
        }
    }
}
