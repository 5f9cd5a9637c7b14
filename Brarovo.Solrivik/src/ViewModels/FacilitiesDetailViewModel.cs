/*
 * Loads one facility's detail by the id given at construction and shapes it into two bound
 * sources. RawData holds the facility's contact entries followed by one TitleItem, and
 * ContentItems holds the facility's content list. InitializeAsync loads only when nothing is
 * loaded yet. The refresh command always reloads and raises IsRefreshing for its duration. The
 * call and email commands pass their argument to PlatformService and log any failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
	public class FacilitiesDetailViewModel : BaseViewModel
    {
        private readonly IFacilityService facilityService = DependencyService.Get<IFacilityService>();
        /// <summary>
        /// Fixed at construction; every load, including each refresh, asks the service for this
        /// same id.
        /// </summary>
        private readonly long facilityId;

        private bool isRefreshing;
        private FacilityItem facilityItem;
        /// <summary>
        /// Mixed item types: contact entries first, then a single TitleItem built from the
        /// facility's title and intro text.
        /// </summary>
        private List<object> rawData;
        private RangeEnabledObservableCollection<ContentItem> contentItems;

        public ICommand RefreshCommand { get; private set; }
        public ICommand MakeCallCommand { get; private set; }
        public ICommand SendEmailCommand { get; private set; }

        public bool IsRefreshing { 
            get => isRefreshing; 
            set => SetProperty(ref isRefreshing, value);
        }
        public FacilityItem FacilityItem { 
            get => facilityItem; 
            set => SetProperty(ref facilityItem, value);
        }
        public List<object> RawData { 
            get => rawData; 
            set => SetProperty(ref rawData, value); 
        }
        public RangeEnabledObservableCollection<ContentItem> ContentItems
        { 
            get => contentItems; 
            set => SetProperty(ref contentItems, value);
        }

        public FacilitiesDetailViewModel(long facilityId)
        {
            this.facilityId = facilityId;

            RefreshCommand = new Command(RefreshCommandHandler);
            MakeCallCommand = new Command<string>(MakeCallCommandHandler);
            SendEmailCommand = new Command<ContactInfoItem>(SendEmailCommandHandler);                        
            ContentItems = new RangeEnabledObservableCollection<ContentItem>();
        }

        /// <summary>
        /// FacilityItem stays null after a null result or a failed load, so a later call tries
        /// again; once it is set, further calls do nothing.
        /// </summary>
        public async Task InitializeAsync()
        {
            if (FacilityItem == null)
            {
                await LoadFacilityDetailAsync().ConfigureAwait(false);
            }
        }

        private async Task LoadFacilityDetailAsync()
        {
            try
            {
                var facilityDetailFilter = new FacilityDetailFilter(facilityId);
                var facility = await facilityService.GetFacilityDetailAsync(facilityDetailFilter);

                // A null result leaves the previous FacilityItem, RawData and ContentItems
                // unchanged.
                if (facility != null)
                {
                    FacilityItem = new FacilityItem(facility);
                    // CreateRawData appends to the existing collection, so it is emptied first;
                    // without this, each refresh would add every content item again.
                    ContentItems.Clear();
                    CreateRawData();
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so RefreshAsync always goes on to reset
                // IsRefreshing.
                log.WriteLine(e);
            }
        }

        private void CreateRawData()
        {
            // Only the FacilityItem set by a successful load feeds the two collections.
            if (FacilityItem == null) return;

            var rawDataUpdated = new List<object>();

            if (FacilityItem.ContactInfoList != null)
            {
                rawDataUpdated.AddRange(FacilityItem.ContactInfoList);
            }
            rawDataUpdated.Add(new TitleItem(FacilityItem.Title, FacilityItem.IntroText));

            // RawData is replaced with a new list rather than changed in place; for example, two
            // contacts give [contact, contact, TitleItem], and with no contact list it is just
            // [TitleItem].
            RawData = new List<object>(rawDataUpdated);

            // ContentItems is filled in place by a range add, whereas RawData is swapped for a
            // whole new list.
            if (ContentItems != null && FacilityItem.ContentList != null)
            {
                ContentItems.AddRange(FacilityItem.ContentList);
            }
        }

        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            await LoadFacilityDetailAsync();
            IsRefreshing = false;
        }

        private void SendEmail(ContactInfoItem contactInfo)
        {
            try
            {
                // The value passed is the MailIcon of the contact's PhoneInfo, or null when the
                // contact or its PhoneInfo is null.
                PlatformService.SendEmail(contactInfo?.PhoneInfo?.MailIcon);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private void MakeCall(string phoneNumber)
        {
            try
            {
                PlatformService.MakeCall(phoneNumber);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private void RefreshCommandHandler()
        {
            // The refresh is started without being awaited, so the command returns at once while
            // IsRefreshing reflects progress.
            RefreshAsync().ConfigureAwait(false);
        }

        private void MakeCallCommandHandler(string phoneNumber)
        {
            MakeCall(phoneNumber);
        }

        private void SendEmailCommandHandler(ContactInfoItem contactInfo)
        {
            SendEmail(contactInfo);
        }
    }
}
