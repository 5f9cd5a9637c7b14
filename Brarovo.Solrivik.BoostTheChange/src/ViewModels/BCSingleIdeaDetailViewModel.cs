using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Factory;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// One idea, opened by its content id (a notification of a new idea). "See group" opens the
    /// ideas of its group.
    /// </summary>
    public class BCSingleIdeaDetailViewModel : BCBaseViewModel
    {
        private readonly IBCIdeaService bcIdeaService = DependencyService.Get<IBCIdeaService>();
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();

        private readonly string contentId;
        private IdeaItem idea;
        private CategoryItem selectedCategory;
        private bool isRefreshing;

        public IdeaItem Idea
        {
            get => idea;
            set => SetProperty(ref idea, value);
        }

        public CategoryItem SelectedCategory
        {
            get => selectedCategory;
            set => SetProperty(ref selectedCategory, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public ICommand SeeGroupCommand { get; }

        public ICommand RefreshCommand { get; }

        /// <summary>
        /// Raised once the idea is loaded; the page then shows it.
        /// </summary>
        public event EventHandler DataLoaded;

        public BCSingleIdeaDetailViewModel(string contentId)
        {
            this.contentId = contentId;
            SeeGroupCommand = new Command(SeeGroupCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            Init();
        }

        /// <summary>
        /// Started from the constructor without being awaited; the idea arrives after it returns.
        /// </summary>
        private async void Init()
        {
            try
            {
                // The idea's category comes from the global categories.
                await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;

                var goals = new GoalsItem(await bcIdeaService.GetGoalsAsync(new BCGoalsRequest())).Goals;
                var bcIdea = await bcIdeaService.GetIdeaAsync(new BCIdeaRequest(contentId));
                Idea = new IdeaItem(bcIdea, goals);
                SelectedCategory = Idea.SelectedCategory;

                if (Idea.UuidNoSite.IsNotNullOrEmpty())
                {
                    PageTrackFactory.SetAnalyticsPageView("/btc/" + Idea.UuidNoSite + "/idea/detail/" + contentId, "BoostTheChange: Idea Detail");
                }

                await DispatchDataLoaded();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// The page subscribes when it appears, which can be after the load; it is waited for up to
        /// two seconds.
        /// </summary>
        private async Task DispatchDataLoaded()
        {
            for (int i = 0; i < 20 && DataLoaded == null; i++)
            {
                await Task.Delay(100);
            }
            await Device.InvokeOnMainThreadAsync(() => DataLoaded?.Invoke(this, EventArgs.Empty));
        }

        public async Task<string> GetTranslation(string contentId, string path)
        {
            string locale = LocalizeService.GetLocale().Replace('-', '_');
            IList<BCTranslationQL> translations = await translateService.GetTranslationAsync(new BCTranslateRequest(contentId, locale, new[] { path }));
            return new BCTranslationItem(translations, locale)?.TranslatedList?.FirstOrDefault();
        }

        private void SeeGroupCommandHandler()
        {
            if (Idea?.Uuid != null)
            {
                Navigation.PushAsync(new BCIdeaDetailPage { BindingContext = new BCIdeaDetailViewModel(Idea.Uuid) });
            }
        }

        private void RefreshCommandHandler()
        {
            // Init is not awaited, so the spinner stops at once and the idea follows.
            IsRefreshing = true;
            Init();
            IsRefreshing = false;
        }
    }
}
