/*
 * Gathers pages of ideas into one observable IdeaItem list for binding. Each BCIdea with Content
 * is turned into an IdeaItem using the shared goal list. The constructor loads the first page and
 * Add appends later ones. HasMoreItems and TotalElements reflect only the latest page.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class IdeaPageItem : ObservableObject
    {

        public bool HasMoreItems { get; private set; }
        public int TotalElements { get; private set; }
        private ObservableCollection<IdeaItem> ideaItems = new ObservableCollection<IdeaItem>();
        public ObservableCollection<IdeaItem> IdeaItems
        {
            get { return ideaItems; }
            set { SetProperty(ref ideaItems, value); }
        }

        public IdeaPageItem()
        {
        }

        public IdeaPageItem(BCIdeaPage ideaPage, int pageSize, ObservableCollection<GoalItem> allGoals)
        {
            Add(ideaPage, pageSize, allGoals);
        }

        public void Add(BCIdeaPage ideaPage, int pageSize, ObservableCollection<GoalItem> allGoals)
        {

            // A null page or null Content gives false. A count equal to pageSize, for example 12
            // of 12, gives true.
            HasMoreItems = ideaPage?.Content?.Count() == pageSize; //Si hay 12 ideas en un listado de 12 pongo HasMoreItems = True y lo vuelvo a llamar si hace falta.
            TotalElements = ideaPage?.PageInfo?.TotalElements ?? 0;

            if (ideaPage == null) return;
            FillOnBoarding(ideaPage.Content, allGoals);
        }

        private void FillOnBoarding(IEnumerable<BCIdea> ideas, ObservableCollection<GoalItem> allGoals)
        {
            if (ideas == null) return;
            // Recreates the list if it was set to null, so Add can still append.
            if (IdeaItems == null) IdeaItems = new ObservableCollection<IdeaItem>();

            // Ideas with null Content are skipped, because IdeaItem.Reload reads
            // Content.ContentFields without checking it.
            foreach (IdeaItem idea in ideas.Where(f => f.Content != null).Select(f => new IdeaItem(f, allGoals)).Where(f => f != null))
            {
                IdeaItems.Add(idea);
            }
        }
    }
}
