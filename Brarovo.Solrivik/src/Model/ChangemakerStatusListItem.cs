using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The challenges of the challenges list content: one item for each entry of its "challenge"
    /// group, in content order.
    /// </summary>
    public class ChangemakerStatusListItem
    {
        private const string CHALLENGE_PATH = "challenge";

        public IList<ChangemakerStatusItem> Items { get; } = new List<ChangemakerStatusItem>();

        public ChangemakerStatusListItem(ChangemakerContent content)
        {
            var groups = content?.Content?.ContentFields?
                .Where(f => f?.Path == CHALLENGE_PATH && f.ContentFields != null)
                .SelectMany(f => f.ContentFields);

            if (groups == null)
            {
                return;
            }

            foreach (var group in groups.Where(g => g != null))
            {
                Items.Add(new ChangemakerStatusItem(group));
            }
        }
    }
}
