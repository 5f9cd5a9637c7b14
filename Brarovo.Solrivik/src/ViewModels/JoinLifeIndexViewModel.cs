/*
 * Loads the screen state for one JoinLife topic through two service calls that share the same
 * content id: first the article, then the FAQ questions taken from the topic's "faq" groups. The
 * constructor starts this sequence without waiting for it. RefreshCommand runs the same sequence
 * again while IsRefreshing is raised. Each load catches and logs its own errors, so a failed
 * article call does not stop the FAQ call. The comments page can be opened only after the article
 * has arrived, and its view model receives the loaded article item and this page's title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The index of a JoinLife topic: the topic article with its podcast sections, its FAQ and the
    /// way to its comments.
    /// </summary>
    public class JoinLifeIndexViewModel : BaseViewModel
    {
        /// <summary>
        /// A top-level content field adds questions only when its Path equals this value and it has
        /// child fields.
        /// </summary>
        private const string FAQ_PATH = "faq";

        private readonly IJoinLifeService joinLifeService = DependencyService.Get<IJoinLifeService>();
        /// <summary>
        /// The same id is sent in both the article request and the FAQ request, and it stays fixed
        /// for the life of the view model.
        /// </summary>
        private readonly string contentId;

        private string logoNavigationBar;
        private bool isRefreshing;
        private JoinLifeArticleItem joinLifeArticleItem;
        private IList<JoinLifeQuestionItem> questions;

        public bool IsChangemaker { get; }

        public string LogoNavigationBar
        {
            get => logoNavigationBar;
            set => SetProperty(ref logoNavigationBar, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public JoinLifeArticleItem JoinLifeArticleItem
        {
            get => joinLifeArticleItem;
            set => SetProperty(ref joinLifeArticleItem, value);
        }

        public IList<JoinLifeQuestionItem> Questions
        {
            get => questions;
            set => SetProperty(ref questions, value);
        }

        public ICommand RefreshCommand { get; }
        public ICommand GoToCommentsCommand { get; }

        public JoinLifeIndexViewModel(string contentId, bool isChangemaker) : base(null)
        {
            this.contentId = contentId;
            IsChangemaker = isChangemaker;
            // The image entry is read from the JoinLife configuration during construction, before
            // any async load, and RouterUtils turns it into an image URL.
            LogoNavigationBar = RouterUtils.GetGraphQLUrlImage(ConfigurationFacade.Configuration.JoinLife["imageNavigationBar"].ToString());
            // Both commands start their async method and return at once; each method catches and
            // logs its own exceptions.
            RefreshCommand = new Command(() => RefreshAsync().ConfigureAwait(false));
            GoToCommentsCommand = new Command(() => GoToCommentsAsync().ConfigureAwait(false));

            // Not awaited: the index fills in after construction; errors are logged inside.
            InitializeAsync().ConfigureAwait(false);
        }

        public async Task InitializeAsync()
        {
            // The FAQ call starts only after the article call has finished or failed, because
            // LoadArticleAsync handles its own exceptions.
            await LoadArticleAsync();
            await LoadFaqsAsync();
        }

        private async Task LoadArticleAsync()
        {
            try
            {
                var content = await joinLifeService.GetArticleAsync(new JoinLifeArticleRequest(contentId));
                // A null response keeps whatever article item was already set, so a refresh that
                // returns nothing leaves the old article on screen.
                if (content != null)
                {
                    JoinLifeArticleItem = new JoinLifeArticleItem(content);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// One question for each entry of the topic's "faq" group.
        /// </summary>
        private async Task LoadFaqsAsync()
        {
            try
            {
                var content = await joinLifeService.GetFaqsAsync(new JoinLifeFaqsRequest(contentId));
                // Each "faq" group yields its child fields in order, and each non-null child
                // becomes one question. For example, groups with 3 and 2 children give 5
                // questions. If the response, its Content or its ContentFields is null, Questions
                // becomes null rather than an empty list.
                Questions = content?.Content?.ContentFields?
                    .Where(f => f?.Path == FAQ_PATH && f.ContentFields != null)
                    .SelectMany(f => f.ContentFields)
                    .Where(g => g != null)
                    .Select(g => new JoinLifeQuestionItem(g))
                    .ToList();
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RefreshAsync()
        {
            // The flag is cleared after both loads. Neither load lets an exception escape, so a
            // failed load still turns the indicator off.
            IsRefreshing = true;
            await InitializeAsync();
            IsRefreshing = false;
        }

        private async Task GoToCommentsAsync()
        {
            // Before the article arrives there is nothing to comment on.
            if (JoinLifeArticleItem == null)
            {
                return;
            }

            try
            {
                // The comments page is pushed on this view model's Navigation, and its view model
                // is built from the current article item.
                await Navigation.PushAsync(new JoinLifeCommentsPage
                {
                    BindingContext = new JoinLifeCommentsViewModel(JoinLifeArticleItem) { Title = Title }
                });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
    }
}
