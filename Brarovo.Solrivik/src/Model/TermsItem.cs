using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// One legal advice the user is asked to accept: its text (the linked document's text of the
    /// legal content, else the advice's description), its PDF and the user's choice.
    /// </summary>
    public class TermsItem : ObservableObject
    {
        bool conditionsAccepted;

        public TermsItem(GecoUserLegalAdvice legalAdvice, IDictionary<string, string> documents)
        {
            Id = legalAdvice?.Id;
            Url = legalAdvice?.Pdf?.Url;

            string text = null;
            if (legalAdvice?.LegalAdviceId != null && documents != null)
            {
                documents.TryGetValue(legalAdvice.LegalAdviceId, out text);
            }
            Text = text ?? legalAdvice?.Info?.Description;
        }

        /// <summary>
        /// The user's legal advice id the acceptance is sent with.
        /// </summary>
        public string Id { get; }

        public string Text { get; }

        /// <summary>
        /// The advice's PDF.
        /// </summary>
        public string Url { get; }

        public bool ConditionsAccepted
        {
            get => conditionsAccepted;
            set => SetProperty(ref conditionsAccepted, value);
        }
    }
}
