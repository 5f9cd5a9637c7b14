using System;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The QR card's informative content (structure qr.structureId): its image, description and
    /// footer, and the address of the pass (pkpass) to download. Each value is the content field
    /// of the same name ("image", "description", "footer", "pkpassUrl").
    /// </summary>
    public class QRItem : ObservableObject
    {
        public QRItem(Content content)
        {
            Image = GetField(content, "image")?.Media?.FirstOrDefault()?.Url;
            Description = GetField(content, "description")?.Value?.FirstOrDefault();
            Footer = GetField(content, "footer")?.Value?.FirstOrDefault();
            PkpassUrl = GetField(content, "pkpassUrl")?.Value?.FirstOrDefault();
        }

        public string Image { get; }

        public string Description { get; }

        public string Footer { get; }

        public string PkpassUrl { get; }

        static ContentField GetField(Content content, string path)
        {
            return content?.ContentFields?.FirstOrDefault(f => string.Equals(f.Path, path, StringComparison.OrdinalIgnoreCase));
        }
    }
}
