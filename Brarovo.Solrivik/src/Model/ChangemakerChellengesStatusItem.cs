/*
 * Maps the user's challenge form contents to a ChallengeFormStatus for each challenge name,
 * reading the first option of each form's "challenge" and "status" selector fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The state of the user's challenge forms, by challenge name: one entry for each form content
    /// with a "challenge" name and a known "status".
    /// </summary>
    public class ChangemakerChellengesStatusItem
    {
        private const string CHALLENGE_PATH = "challenge";
        private const string STATUS_PATH = "status";

        public Dictionary<string, ChallengeFormStatus> ChallengeStatus { get; } = new Dictionary<string, ChallengeFormStatus>();

        public ChangemakerChellengesStatusItem(ChangemakerStatusContent content)
        {
            if (content?.Content == null)
            {
                return;
            }

            // Forms that are null or have no field list are skipped.
            foreach (var form in content.Content.Where(c => c?.Content?.ContentFields != null))
            {
                var fields = form.Content.ContentFields;
                var name = fields.FirstOrDefault(f => f?.Path == CHALLENGE_PATH)?.SelectedOptions?.FirstOrDefault()?.FirstOrDefault();
                var status = fields.FirstOrDefault(f => f?.Path == STATUS_PATH)?.SelectedOptions?.FirstOrDefault()?.FirstOrDefault();
                // The status parses case-insensitively; a form with an empty name, or a status
                // that is not a ChallengeFormStatus member, adds nothing.
                if (!string.IsNullOrEmpty(name) && Enum.TryParse(status, true, out ChallengeFormStatus formStatus))
                {
                    // The indexer overwrites, so when two forms share a name the later one in
                    // content order wins.
                    ChallengeStatus[name] = formStatus;
                }
            }
        }
    }
}
