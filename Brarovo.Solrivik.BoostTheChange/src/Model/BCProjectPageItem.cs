/*
 * Collects project items from one or more pages into one bindable list. The constructor and Add
 * both hand the page's Content to FillProject. FillProject creates the collection on first use and
 * then appends, so each later Add extends the list instead of replacing it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class BCProjectPageItem : ObservableObject
    {
        private ObservableCollection<BCProjectItem> bcProjectItems;
        public ObservableCollection<BCProjectItem> BCProjectItems
        {
            get { return bcProjectItems; }
            set
            {
                SetProperty(ref bcProjectItems, value);
            }
        }



        public BCProjectPageItem(BCProjectPage page)
        {

            if (page != null)
                FillProject(page.Content);
        }

        public void Add (BCProjectPage page)
        {
            if (page != null)
                FillProject(page.Content);
        }

        private void FillProject(IEnumerable<BCBaseElement> projects)
        {
            // If a page has null Content, nothing is added, and BCProjectItems stays null if no
            // earlier page filled it.
            if (projects == null)
                return;

            if (BCProjectItems == null)
            {
                BCProjectItems = new ObservableCollection<BCProjectItem>();
            }

            // Null elements and elements whose Content is null are skipped.
            foreach (var item in projects.Where(f => f?.Content != null))
            {
                BCProjectItems.Add(new BCProjectItem(item));
            }
        }
    }
}
