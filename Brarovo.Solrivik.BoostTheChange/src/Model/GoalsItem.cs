/*
 * Wraps a goal page in an ordered collection of GoalItem and gives every goal a numbered title.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// The goals an idea can pursue, numbered in the order the service returns them
    /// ("1. title").
    /// </summary>
    public class GoalsItem : ObservableObject
    {
        private ObservableCollection<GoalItem> goals;

        public ObservableCollection<GoalItem> Goals
        {
            get { return goals; }
            set { SetProperty(ref goals, value); }
        }

        public GoalsItem(BCGoalPage goalPage)
        {
            // Null goals are dropped before numbering, so the numbers stay consecutive; a null
            // page or content gives an empty list.
            Goals = new ObservableCollection<GoalItem>(goalPage?.Content?.Where(goal => goal != null).Select(goal => new GoalItem(goal)) ?? Enumerable.Empty<GoalItem>());
            for (int i = 0; i < Goals.Count; i++)
            {
                // i starts at 0, so the first goal gets "1. "; the third, titled "Reduce", becomes
                // "3. Reduce".
                Goals[i].EnumeratedTitle = $"{i + 1}. {Goals[i].Title}";
            }
        }
    }
}
