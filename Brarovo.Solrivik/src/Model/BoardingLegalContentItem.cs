using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Content = Brarovo.Solrivik.Service.Model.ContentGraphQL.Content;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The legal content of the onboarding (onBoarding.legalContentId): its title and the texts of
    /// the legal documents it links, by legal advice id. Each repeated group of the content is a
    /// document; its nested groups are the links, with the text fields "idLink" and "textLink".
    /// </summary>
    public class BoardingLegalContentItem : ObservableObject
    {
        public BoardingLegalContentItem(BoardingLegalContent boardingLegalContent)
        {
            Content content = boardingLegalContent?.Content;
            Title = content?.Title;

            foreach (var link in GetLinks(content?.ContentFields))
            {
                var idLink = GetValue(link, "idLink");
                if (idLink != null && !Documents.ContainsKey(idLink))
                {
                    Documents.Add(idLink, GetValue(link, "textLink"));
                }
            }
        }

        public string Title { get; }

        /// <summary>
        /// The text of each linked legal document, by its legal advice id.
        /// </summary>
        public IDictionary<string, string> Documents { get; } = new Dictionary<string, string>();

        static IEnumerable<IEnumerable<ContentField>> GetLinks(IEnumerable<ContentField> fields)
        {
            foreach (var field in fields ?? Enumerable.Empty<ContentField>())
            {
                foreach (var occurrence in field.ContentFields ?? Enumerable.Empty<IEnumerable<ContentField>>())
                {
                    if (GetValue(occurrence, "idLink") != null)
                    {
                        yield return occurrence;
                    }

                    foreach (var link in GetLinks(occurrence))
                    {
                        yield return link;
                    }
                }
            }
        }

        static string GetValue(IEnumerable<ContentField> fields, string path)
        {
            return fields?.FirstOrDefault(f => string.Equals(f.Path, path, StringComparison.OrdinalIgnoreCase))?.Value?.FirstOrDefault();
        }
    }
}
