/*
 * Collects a page's onboarding entries into an observable list of detail items, one per entry
 * whose Content is set. Add can be called again later to append another page's entries to the same
 * collection.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class OnBoardingDataPageItem : ObservableObject
    {
        private ObservableCollection<OnBoardingDetailItem> onBoardingDetailItems;

        public ObservableCollection<OnBoardingDetailItem> OnBoardingDetailItems
        {
            get => onBoardingDetailItems;
            set => SetProperty(ref onBoardingDetailItems, value, nameof(OnBoardingDetailItems));
        }

        public OnBoardingDataPageItem(OnBoardingPage onBoardingDataPage)
        {
            Add(onBoardingDataPage);
        }

        public void Add(OnBoardingPage onBoardingDataPage)
        {
            if (onBoardingDataPage == null)
            {
                return;
            }

            FillOnBoarding(onBoardingDataPage.OnBoarding);
        }

        private void FillOnBoarding(System.Collections.Generic.IEnumerable<OnBoarding> onboardings)
        {
            if (onboardings == null)
            {
                return;
            }

            // The collection is created by assigning the field, not the property, so no
            // OnBoardingDetailItems change is raised. Only the later Add calls notify, through the
            // collection's own events.
            if (onBoardingDetailItems == null)
            {
                onBoardingDetailItems = new ObservableCollection<OnBoardingDetailItem>();
            }

            // Entries with null Content are skipped, and the rest keep their source order.
            foreach (var detailItem in onboardings.Where(f => f.Content != null).Select(f => new OnBoardingDetailItem(f)).Where(f => f != null))
            {
                onBoardingDetailItems.Add(detailItem);
            }
        }
    }
}
