/*
 * Loads the current user's legal advices for a list and lets a tap open an advice's PDF in a modal
 * download page. Loading reads the user, chooses a legal content id by country from configuration
 * and fetches that boarding content. It then fetches the user's advices and overwrites each
 * matching advice's description with the content's link text, recased. Refresh reruns the load
 * while toggling IsRefreshing; errors from loading or opening are written to the log and not
 * rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Utils;
using Xamarin.Forms;
using System.Linq;

using System.Threading.Tasks;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    public class ISLegalAdvicesViewModel : ISBaseViewModel
    {
        /// <summary>
        /// Resolved once for the type and shared by every instance.
        /// </summary>
        static readonly IInStoriesGecoLegalService inStoriesGecoLegalService = DependencyService.Get<IInStoriesGecoLegalService>();

        private bool isRefreshing;

        ObservableCollection<GecoUserLegalAdvice> legalAdvices;

        public ICommand RefreshCommand { get; }
        public ICommand LegalAdviceTappedCommand { get; }

        public bool IsRefreshing {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public ObservableCollection<GecoUserLegalAdvice> LegalAdvices {
            get => legalAdvices;
            set => SetProperty(ref legalAdvices, value);
        }

        public ISLegalAdvicesViewModel() : base()
        {
            RefreshCommand = new Command(RefreshCommandHandler);
            LegalAdviceTappedCommand = new Command<GecoUserLegalAdvice>(LegalAdviceTappedCommandHandler);
            // The load starts without being awaited, so LegalAdvices stays null until it finishes.
            Init();
        }

        public void Init()
        {
            GetLegalAdvicesAsync().ConfigureAwait(false);
        }

        async Task GetLegalAdvicesAsync()
        {
            try
            {
                // Uses the in-memory user first and falls back to the copy in secure storage.
                var user = Facades.Get<IInetGecoUserService>().OwnUser ??
                           await SecureStorageServiceUtil.GetGecoDataAsync("inet-geco-user-data");
                // Falls back to "11" when the user has no country list or the list is empty.
                var actualCountry = user.CountryIdList?.FirstOrDefault() ?? "11";

                // Country "728" selects the ...Kor configuration key; every other country selects
                // the default key.
                string legalId = actualCountry == "728"
                    ? Comun.Services.ConfigurationFacade.Configuration.InStories["newonboardingLegalContentIdKor"].ToString()
                    : Comun.Services.ConfigurationFacade.Configuration.InStories["newonboardingLegalContentId"].ToString();
                BoardingLegalContent boardingLegalContent = await DependencyService.Get<InetGecoLegalService>().GetBoardingLegalContent(legalId);
                ISOnBoardingDetailItem legalPage= new ISOnBoardingDetailItem(boardingLegalContent);

                // Null entries are dropped; if the service returns null, the whole result is null.
                var legalAdvices = (await inStoriesGecoLegalService.UserLegalAdvices(false))?.Where(l => l != null).ToList();

                //Reinstalacion comprueba los textos
                if (legalAdvices is List<GecoUserLegalAdvice>)
                {
                    LegalAdvices = new ObservableCollection<GecoUserLegalAdvice>(legalAdvices);
                }
                else
                {
                    // A null result becomes an empty collection, which CheckIds treats as no texts
                    // available.
                    LegalAdvices = new ObservableCollection<GecoUserLegalAdvice>();
                }
                CheckIds(legalPage, LegalAdvices);
            }
            catch(System.Exception e)
            {
                log.WriteLine(e);
            }
            
        }

        private void CheckIds(ISOnBoardingDetailItem content, IList<GecoUserLegalAdvice> _legalAdvices)
        {
            // todos los textos desaparecidos
            if (_legalAdvices.Count == 0)
            {
                // Clears the flag on the boarding item; the loops below then have nothing to
                // visit.
                content.LegalDocuments = false;
            }
            foreach (var item in _legalAdvices)
            {
                foreach (var lc in content.LegalDocumentsList)
                {
                    foreach (var ll in lc.LegalLinks)
                    {
                        // An advice matches a link when its LegalAdviceId equals the link's
                        // IdLink.
                        if(item.LegalAdviceId==ll.IdLink)
                        {
                            // Walks the LegalAdvices property, which at this point is the same
                            // collection passed in as _legalAdvices.
                            foreach (var la in LegalAdvices)
                            {
                                if (la.LegalAdviceId == item.LegalAdviceId)
                                {
                                    // Keeps the first letter uppercase and lowers the rest, e.g.
                                    // "POLÍTICA DE DATOS" becomes "Política de datos"; this needs
                                    // a non-empty TextLink.
                                    var tildesMinusculas = ll.TextLink.Substring(0, 1).ToUpper() + ll.TextLink.Substring(1).ToLower();
                                    la.Info.Description = tildesMinusculas;
                                }                                                               
                            }
                        }
                    }
                }
            }
        }

        async Task RefreshAsync()
        {
            // GetLegalAdvicesAsync catches its own exceptions, so the flag is reset below even
            // when loading fails.
            IsRefreshing = true;

            await GetLegalAdvicesAsync();

            IsRefreshing = false;
        }

        async Task OpenDocument(GecoUserLegalAdvice legalAdvice)
        {
            try
            {
                // Advices without a PDF or PDF URL are ignored.
                if (legalAdvice.Pdf?.Url == null)
                    return;

                // The converted URL is written back onto the advice itself.
                legalAdvice.Pdf.Url = RouterUtils.GetUriFromPathGraphQL(legalAdvice.Pdf.Url);
               
                var downloadItem = new DownloadItem(legalAdvice.Pdf.Path, legalAdvice.Pdf.Url);

                var downloadPage = new ISDownloadPage()
                {
                    BindingContext = new ISDownloadViewModel(downloadItem, false)
                };
                // Opens as a modal on the application's main page navigation, not on this view's
                // navigation.
                await Application.Current.MainPage.Navigation.PushModalAsync(downloadPage);              
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Both handlers start their task without awaiting it.
        /// </summary>
        void RefreshCommandHandler() => RefreshAsync().ConfigureAwait(false);
        void LegalAdviceTappedCommandHandler(GecoUserLegalAdvice legalAdvice) => OpenDocument(legalAdvice).ConfigureAwait(false);
    }
}
