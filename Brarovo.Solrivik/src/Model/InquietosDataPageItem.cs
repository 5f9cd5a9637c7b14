/*
 * Collects inquieto content across pages into one observable list for paging. The constructor adds
 * the first page, and each later page passed to Add appends its items to the same collection,
 * skipping entries without content. After each page, HasMoreItems records whether the page came
 * back full.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class InquietosDataPageItem : ObservableObject
    {
        public ObservableCollection<InquietosDetailItem> InquietosDetailItems
        {
            get => inquietosDetailItems;
            set => SetProperty(ref inquietosDetailItems, value);
        }
        private ObservableCollection<InquietosDetailItem> inquietosDetailItems;

        public bool HasMoreItems
        {
            get => hasMoreItems;
            set => SetProperty(ref hasMoreItems, value);
        }
        private bool hasMoreItems;

        public InquietosDataPageItem(ArticleContentPage inquietosDataPage)
        {
           Add(inquietosDataPage);
        }
        
        public void Add(ArticleContentPage inquietosDataPage)
        {
            if (inquietosDataPage == null)
            {
                return;
            }
            FillInquietos(inquietosDataPage.Content);
        }

        private void FillInquietos(IEnumerable<ArticleContent> inquietos)
        {
            // A null page or a null content list leaves the collection and HasMoreItems as they
            // were.
            if (inquietos == null) return;

            // The first collection is set through the property, so a property change is raised for it.
            if (inquietosDetailItems == null)
            {
                InquietosDetailItems = new ObservableCollection<InquietosDetailItem>();
            }
            
           foreach (InquietosDetailItem inquieto in inquietos.Where(f => f?.Content != null)
                             .Select(f => new InquietosDetailItem(f)))
            {
                // Later items go into the existing collection through the backing field, so the
                // collection raises its own change events and no property change is needed.
                inquietosDetailItems.Add(inquieto);
            }

            // The raw entry count is compared, including entries skipped for missing content. With
            // a page size of 20, a page of 20 entries sets HasMoreItems true even if only 18 were
            // added, and a page of 7 sets it false.
            HasMoreItems = inquietos.Count() == GenericUtils.GetPageSize();
        }
    }
}
