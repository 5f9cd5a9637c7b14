/*
 * Reads a legal content tree into documents and links for onboarding. The top item walks each
 * field of the content and makes one document from each occurrence of its repeated groups. A
 * document takes its first plain value as its title and makes one link from each occurrence of its
 * nested groups. Missing content at any level gives empty lists instead of failing.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Content = Brarovo.Solrivik.Service.Model.ContentGraphQL.Content;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.InStories.Model
{
    /// <summary>
    /// The InStories legal content: groups of legal documents, each with the links (legal advice
    /// id and text) it is made of. Each repeated group field of the content is a document; its
    /// nested repeated group fields are its links, with the text fields "idLink" and "textLink".
    /// </summary>
    public class ISOnBoardingDetailItem : ObservableObject
    {
        private bool legalDocuments;

        public string Title { get; }

        public bool LegalDocuments
        {
            get => legalDocuments;
            set => SetProperty(ref legalDocuments, value);
        }

        public IList<LegalDocumentItem> LegalDocumentsList { get; } = new List<LegalDocumentItem>();

        public ISOnBoardingDetailItem(BoardingLegalContent boardingLegalContent)
        {
            Content content = boardingLegalContent?.Content;
            Title = content?.Title;

            foreach (ContentField field in content?.ContentFields ?? Enumerable.Empty<ContentField>())
            {
                foreach (IEnumerable<ContentField> occurrence in field.ContentFields ?? Enumerable.Empty<IEnumerable<ContentField>>())
                {
                    LegalDocumentsList.Add(new LegalDocumentItem(occurrence));
                }
            }

            // True only if some document has at least one link. Documents without links are still
            // listed.
            LegalDocuments = LegalDocumentsList.Any(d => d.LegalLinks.Any());
        }
    }

    public class LegalDocumentItem
    {
        public string Title { get; }

        public IList<LegalLinkItem> LegalLinks { get; } = new List<LegalLinkItem>();

        public LegalDocumentItem(IEnumerable<ContentField> fields)
        {
            foreach (ContentField field in fields ?? Enumerable.Empty<ContentField>())
            {
                // A field with nested groups is read as links. Any other field can give the title,
                // but only the first one with a value does.
                if (field.ContentFields != null)
                {
                    foreach (IEnumerable<ContentField> link in field.ContentFields)
                    {
                        LegalLinks.Add(new LegalLinkItem(link));
                    }
                }
                else if (Title == null && field.Value != null)
                {
                    // If Value is an empty list, Title stays null, so a later field can still set
                    // it.
                    Title = field.Value.FirstOrDefault();
                }
            }
        }
    }

    public class LegalLinkItem
    {
        public string IdLink { get; }

        public string TextLink { get; }

        public LegalLinkItem(IEnumerable<ContentField> fields)
        {
            IdLink = GetValue(fields, "idLink");
            TextLink = GetValue(fields, "textLink") ?? string.Empty;
        }

        private static string GetValue(IEnumerable<ContentField> fields, string path)
        {
            // Paths match without regard to case. A missing field or value gives null, which
            // TextLink turns into an empty string.
            return fields?.FirstOrDefault(f => string.Equals(f.Path, path, StringComparison.OrdinalIgnoreCase))?.Value?.FirstOrDefault();
        }
    }
}
