/*
 * Collects people-search results page by page for a list. AddPeople wraps each user in a
 * PersonItem, appends the whole page to the range collection in one call, and marks the last page
 * when fewer users came back than were asked for. Each PersonItem reads its display fields from
 * the user with null-safe access.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.InStories.Model
{
    /// <summary>
    /// The people found by a search, page after page.
    /// </summary>
    public class SearchPeopleDataItem : ObservableObject
    {
        private RangeEnabledObservableCollection<PersonItem> peopleDataItems = new RangeEnabledObservableCollection<PersonItem>();
        private bool isLastPage;

        public RangeEnabledObservableCollection<PersonItem> PeopleDataItems
        {
            get => peopleDataItems;
            set => SetProperty(ref peopleDataItems, value);
        }

        /// <summary>
        /// True once a page came back shorter than requested.
        /// </summary>
        public bool IsLastPage
        {
            get => isLastPage;
            set => SetProperty(ref isLastPage, value);
        }

        public void AddPeople(IList<GecoUser> gecoUsers, int requestedCount)
        {
            // A null page counts as empty: nothing is added, and IsLastPage becomes true whenever
            // requestedCount is above 0.
            IList<GecoUser> users = gecoUsers ?? new List<GecoUser>();
            PeopleDataItems.AddRange(users.Select(u => new PersonItem(u)));
            // For example, asking for 20 and getting 12 sets IsLastPage. Getting exactly 20 leaves
            // it false, so another page is requested.
            IsLastPage = users.Count < requestedCount;
        }
    }

    /// <summary>
    /// One person of the search list.
    /// </summary>
    public class PersonItem : ObservableObject
    {
        private const int ROW_HEIGHT = 64;

        public GecoUserItem GecoUserItem { get; }

        public string Name => GecoUserItem.FullName;

        public string UrlPhoto => GecoUserItem.Photo;

        public string ChainDepartment { get; }

        public string Workplace { get; }

        public string Country { get; }

        /// <summary>
        /// Every row reports the same fixed height of 64.
        /// </summary>
        public int HeightRequest => ROW_HEIGHT;

        public PersonItem(GecoUser gecoUser)
        {
            GecoUserItem = new GecoUserItem(gecoUser);
            // Missing parts of the user give null texts. The country is the name of the first
            // entry in CountryList, if there is one.
            ChainDepartment = gecoUser?.BusinessUnit?.Name;
            Workplace = gecoUser?.WorkCenter?.NameEng;
            Country = gecoUser?.CountryList?.FirstOrDefault()?.Name;
        }
    }
}
