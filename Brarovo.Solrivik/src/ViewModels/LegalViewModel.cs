/*
 * Shows the legal terms a user must accept, or may only read, and records the acceptance.
 * Construction starts LoadDataAsync without awaiting it. That method first fetches the onboarding
 * legal content, whose documents every TermsItem needs. It then builds the terms either from the
 * advice content passed in or from a fresh request to the legal service, and sizes the list
 * through HeightRequest. Accepting sends the identifiers of the checked terms and closes the page
 * on success. Closing goes through the LegalPage supplied by Initialize, so accept, continue and
 * back have no visible effect until Initialize is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using System.Collections.ObjectModel;
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Model;
using System.Threading.Tasks;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.ViewModels
{
    public class LegalViewModel : BaseViewModel
    {
        /// <summary>
        /// Height of one term row. The list height is this times the number of terms; for example,
        /// 3 terms give 150.
        /// </summary>
        static int HeightRow = 50;
        IDownloadService downloadService = DependencyService.Get<IDownloadService>();
        IInetGecoLegalService legalService = DependencyService.Get<IInetGecoLegalService>();
        private ObservableCollection<TermsItem> termsItems;
        private NavigationProperties navigationProperties;
        private LegalPage legalPage;
        private bool onlyForShowing;
        /// <summary>
        /// List height used until LoadDataAsync sets it from the term count or to 500.
        /// </summary>
        private int heightRequest = 150;

        private BoardingLegalContentItem legalContent;

        public ICommand AcceptCommand { get; private set; }
        public ICommand ContinueCommand { get; private set; }
        public ICommand OpenLegalConditionsCommand { get; private set; }
        public ICommand ItemTappedCommand { get; private set; }
        public ICommand BackwardCommand { get; private set; }

        public ObservableCollection<TermsItem> TermsItems
        {
            get => termsItems;
            set => SetProperty(ref termsItems, value);
        }

        public NavigationProperties NavigationProperties
        {
            get => navigationProperties;
            set => SetProperty(ref navigationProperties, value);
        }

        public LegalPage LegalPage
        {
            get => legalPage;
            set => SetProperty(ref legalPage, value);
        }

        public bool OnlyForShowing
        {
            get => onlyForShowing;
            set => SetProperty(ref onlyForShowing, value);
        }

        public int HeightRequest
        {
            get => heightRequest;
            set => SetProperty(ref heightRequest, value);
        }

        public BoardingLegalContentItem LegalContent
        {
            get => legalContent;
            set => SetProperty(ref legalContent, value);
        }


        public LegalViewModel(bool onlyForShowing, GecoUserLegalAdviceContent legalAdviceContent) : base(null)
        {
            OnlyForShowing = onlyForShowing;

            TermsItems = new ObservableCollection<TermsItem>();
            AcceptCommand = new Command(AcceptCommandHandler);
            ContinueCommand = new Command(ContinueCommandHandler);
            OpenLegalConditionsCommand = new Command<TermsItem>(OpenLegalConditionsCommandHandler);
            ItemTappedCommand = new Command<TermsItem>(ItemTappedCommandHandler);
            BackwardCommand = new Command(BackwardCommandHandler);
            LoadDataAsync(legalAdviceContent).ConfigureAwait(false);
        }


        private async Task LoadDataAsync(GecoUserLegalAdviceContent legalAdviceContent)
        {
            try
            {
                // Must finish before any TermsItem is built, since each one reads
                // LegalContent.Documents. If it throws, no terms are built and the error popup is
                // shown.
                await GetDataContent();
                if (legalAdviceContent != null && legalAdviceContent.LegalAdvices.IsNotNullOrEmpty())
                {
                    TermsItems = new ObservableCollection<TermsItem>(legalAdviceContent.LegalAdvices.Select(f => new TermsItem(f,LegalContent.Documents)));
                    HeightRequest = HeightRow * TermsItems.Count;
                }
                else
                {
                    HeightRequest = 500;
                    // TermsItems is replaced when the fetch ends and HeightRequest stays
                    // 500.
                    await GetLegalConditionsAsync();
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                // A failed content fetch and a failed fallback terms request both end here, with
                // the same error popup.
                await PopupUtils.ShowMessage(Navigation,
                                                    TextResources.popup_title_error,
                                                    TextResources.legal_document_error,
                                                    TypePopupEnum.ERROR);
            }
        }

        private async Task AcceptUserLegalAdviceAsync()
        {
            try
            {
                bool conditionsChecked = false;
                var ids = new List<string>();
                // Collects the identifiers of every term the user ticked; unticked terms are not
                // sent.
                foreach (var tr in TermsItems)
                {
                    if (tr.ConditionsAccepted)
                    {
                        ids.Add(tr.Id);
                        conditionsChecked = true;
                    }
                }
                // With nothing ticked the service is not called and the error popup is shown, the
                // same as when the service refuses the acceptance.
                bool accepted = conditionsChecked;
                if (accepted)
                {
                    accepted = await legalService.UserAcceptLegalAdvice(ids.ToArray());
                }
                if (accepted)
                {
                    CloseView();
                }
                else
                {
                    await PopupUtils.ShowMessage(Navigation,
                                                        TextResources.popup_title_error,
                                                        TextResources.legal_document_error,
                                                        TypePopupEnum.ERROR);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the service call are only logged: no popup is shown and the view
                // stays open.
                log.WriteLine(ex);
            }
        }

        public void AcceptCommandHandler()
        {
            AcceptUserLegalAdviceAsync().ConfigureAwait(false);
        }

        public void ContinueCommandHandler()
        {
            CloseView();
        }

        private void OpenLegalConditionsCommandHandler(TermsItem term)
        {
            DownloadAttachment(term.Url).ConfigureAwait(false);
        }

        private void ItemTappedCommandHandler(TermsItem term)
        {
        }

        private void BackwardCommandHandler()
        {
            CloseView();
        }


        /// <summary>
        /// Stores the page that CloseView acts on. It can be set after construction, while loading
        /// is still running.
        /// </summary>
        public void Initialize(LegalPage page)
        {
            LegalPage = page;
        }

        private async Task DownloadAttachment(string url)
        {
            try
            {
                // The file name is resolved from the URL before the download page opens modally. A
                // failure here is logged and no page opens.
                var fileName = await downloadService.GetFileNameAsync(url);
                var downable = new DownloadItem(fileName, url);
                var page = new DownloadPage { BindingContext = new DownloadViewModel(downable, false) };
                // If RootPage.Instance() returns null, the conditional access yields a null task
                // and awaiting it throws, which the catch below logs.
                await RootPage.Instance()?.ShowModalAsync(page);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task GetLegalConditionsAsync()
        {
            // Errors here are not caught here; the caller awaits this task and handles them.
            var legalAdviceContent = await DependencyService.Get<IInetGecoLegalService>().UserLegalAdvicesAsync();
            // When the service returns no advices, TermsItems keeps its current contents, which
            // after construction is an empty collection.
            if (legalAdviceContent != null && legalAdviceContent.LegalAdvices.IsNotNullOrEmpty())
            {
                TermsItems = new ObservableCollection<TermsItem>(legalAdviceContent.LegalAdvices.Select(f => new TermsItem(f,LegalContent.Documents)));
            }
        }

        private async Task GetDataContent()
        {
            // The OnBoarding configuration entry must be a Dictionary<string, object> with a
            // legalContentId key. A failed cast, a missing key or a service error propagates to
            // LoadDataAsync.
            var legalboardingContent = await legalService.GetBoardingLegalContent(((Dictionary<string, object>)ConfigurationFacade.Configuration.OnBoarding)["legalContentId"].ToString());
            LegalContent = new BoardingLegalContentItem(legalboardingContent);
        }

        private void CloseView()
        {
            // Does nothing until Initialize has supplied the page.
            if (LegalPage != null)
            {
                LegalPage.CloseView();
            }
        }
    }
}
