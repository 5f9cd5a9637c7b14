using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Factory;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Model.Participation;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// One participation of a project with its evidences, page after page, and the user's own
    /// evidence when the participation allows only one.
    /// </summary>
    public class BCParticipationDetailViewModel : BCBaseViewModel
    {
        private const int EVIDENCES_PAGE_SIZE = 10;

        private readonly IBCParticipationService participationService = DependencyService.Get<IBCParticipationService>();
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();

        private BCParticipationItem participationItem;
        private BCEvidenceItem currentUserUniqueEvidence;
        private bool stateCanChange;
        private bool isRefreshing;

        public BCParticipationItem ParticipationItem
        {
            get => participationItem;
            set => SetProperty(ref participationItem, value);
        }

        /// <summary>
        /// The status group of the project the participation is listed in.
        /// </summary>
        public BCParticipationPageItem ParticipationGroup { get; }

        public BCProjectItem ProjectItem { get; }

        /// <summary>
        /// The user's own evidence of a participation that allows one.
        /// </summary>
        public BCEvidenceItem CurrentUserUniqueEvidence
        {
            get => currentUserUniqueEvidence;
            set => SetProperty(ref currentUserUniqueEvidence, value);
        }

        /// <summary>
        /// Set when the user starts a new evidence, so the state of the participation is read
        /// again when the page shows the data.
        /// </summary>
        public bool StateCanChange
        {
            get => stateCanChange;
            set => SetProperty(ref stateCanChange, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public string NoEvidenceImage => ConfigurationFacade.Configuration.BoostTheChange["emptySearchImage"].ToString().GetGraphQLUrlImage(RouterUtils.ErrorImageEnum.empty_list);

        public string NoEvidenceLabel => TextResources.bc_participation_no_evidences;

        public ICommand RefreshCommand { get; }

        /// <summary>
        /// The options of one of the user's own evidences (the dots of its card in BCParticipationDetailCarouselView):
        /// edit it.
        /// </summary>
        public ICommand ShowPickerCommand { get; }

        private ICommand EditEvidenceCommand { get; }

        /// <summary>
        /// Raised each time the evidences are loaded.
        /// </summary>
        public event EventHandler DataLoaded;

        public BCParticipationDetailViewModel(BCParticipationItem participationItem, BCParticipationPageItem participationGroup, BCProjectItem projectItem)
        {
            ParticipationItem = participationItem;
            ParticipationGroup = participationGroup;
            ProjectItem = projectItem;
            RefreshCommand = new Command(RefreshCommandHandler);
            ShowPickerCommand = new Command<BCEvidenceItem>(ShowPickerCommandHandler);
            EditEvidenceCommand = new Command<RootPickerItem>(EditEvidenceCommandHandler);
            InitializeAsync();
        }

        private async void InitializeAsync()
        {
            try
            {
                await LoadEvidences();
                if (ParticipationItem.UniqueParticipation)
                {
                    await GetUniqueEvidence();
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            await DispatchDataLoaded();
        }

        /// <summary>
        /// The first page of evidences replaces the list.
        /// </summary>
        private async Task LoadEvidences()
        {
            BCEvidencePage page = await participationService.GetEvidences(ParticipationItem.ContentId, EVIDENCES_PAGE_SIZE, 0);
            ParticipationItem.Evidences = new ObservableCollection<BCEvidenceItem>(page?.EvidenceItems?.Select(evidence => new BCEvidenceItem(evidence)) ?? Enumerable.Empty<BCEvidenceItem>());
            ParticipationItem.TotalEvidences = page?.TotalEvidences ?? 0;
            ParticipationItem.HasMoreItems = ParticipationItem.Evidences.Count < ParticipationItem.TotalEvidences;
        }

        /// <summary>
        /// The next page of evidences is appended.
        /// </summary>
        public async void LoadMoreEvidences()
        {
            try
            {
                BCEvidencePage page = await participationService.GetEvidences(ParticipationItem.ContentId, EVIDENCES_PAGE_SIZE, ParticipationItem.Evidences.Count);
                foreach (var evidence in page?.EvidenceItems ?? Enumerable.Empty<BCEvidenceResponse>())
                {
                    ParticipationItem.Evidences.Add(new BCEvidenceItem(evidence));
                }
                ParticipationItem.HasMoreItems = page?.EvidenceItems?.Any() == true && ParticipationItem.Evidences.Count < ParticipationItem.TotalEvidences;
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Reads the user's own evidence of this participation; null when there is none.
        /// </summary>
        public async Task GetUniqueEvidence()
        {
            BCEvidencePage page = await participationService.GetMyEvidences(ParticipationItem.ContentId);
            var evidence = page?.EvidenceItems?.FirstOrDefault();
            CurrentUserUniqueEvidence = evidence != null ? new BCEvidenceItem(evidence) : null;
        }

        public void SetAnalytics(BCEvidenceItem evidence)
        {
            if (evidence?.ContentId.IsNotNullOrEmpty() == true && ProjectItem?.ContentId.IsNotNullOrEmpty() == true)
            {
                PageTrackFactory.SetAnalyticsPageView($"/btc/{ProjectItem.ContentId}/project/detail/participate/detail/{ParticipationItem.ContentId}/evidence/detail/{evidence.ContentId}", "BoostTheChange: Evidence Detail");
            }
        }

        /// <summary>
        /// The project field (path) in the app language; null when there is no translation.
        /// </summary>
        public async Task<string> GetTranslation(string path)
        {
            string locale = LocalizeService.GetLocale().Replace('-', '_');
            var translations = await translateService.GetTranslationAsync(new BCTranslateRequest(ProjectItem.ContentId, locale, new[] { path }));
            return new BCTranslationItem(translations, locale)?.TranslatedList?.FirstOrDefault();
        }

        private void ShowPickerCommandHandler(BCEvidenceItem evidence)
        {
            BCRootPage.RootPageInstance.ShowPicker(new ObservableCollection<RootPickerItem>()
            {
                new RootPickerItem()
                {
                    Text = TextResources.bc_edit_participation.ToUpper(),
                    Command = EditEvidenceCommand,
                    CommandParameter = evidence
                }
            });
        }

        /// <summary>
        /// As the page's participate button does for the user's only evidence: the edition refreshes this page
        /// when it ends.
        /// </summary>
        private void EditEvidenceCommandHandler(RootPickerItem pickedItem)
        {
            BCRootPage.RootPageInstance.RegisterSubprocessFirstPage(RefreshCommand, false);
            Navigation.PushAsync(new BCCreateEvidencePage
            {
                BindingContext = new BCCreateEvidenceViewModel(ParticipationItem, ProjectItem, true, evidence: pickedItem.CommandParameter as BCEvidenceItem)
            });
        }

        private void RefreshCommandHandler()
        {
            // InitializeAsync is not awaited, so the spinner stops at once and DataLoaded follows.
            IsRefreshing = true;
            InitializeAsync();
            IsRefreshing = false;
        }

        /// <summary>
        /// The page subscribes when it appears, which can be after the first load; it is waited
        /// for up to two seconds.
        /// </summary>
        private async Task DispatchDataLoaded()
        {
            for (int i = 0; i < 20 && DataLoaded == null; i++)
            {
                await Task.Delay(100);
            }
            await Device.InvokeOnMainThreadAsync(() => DataLoaded?.Invoke(this, EventArgs.Empty));
        }
    }
}
