/*
 * Holds the JoinLife home state. It builds the logo address from configuration at construction and
 * loads the home header content from the JoinLife service using the configured content id. Its
 * commands push the topic selection or index pages, or open an email to the home's contact.
 * Loading starts unawaited from the constructor and runs again on refresh. Each pushed page
 * receives a new view model that carries the changemaker flag and this view model's Title.
 * Failures are logged and never shown to the user.
 */
using System;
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

namespace Brarovo.Solrivik.ViewModels.JoinLife
{
    /// <summary>
    /// The JoinLife home: the home content (pill, articles, podcasts), the index shortcut and, for
    /// changemakers, the contact shortcut.
    /// </summary>
    public class JoinLifeHomeViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once per instance from the Xamarin.Forms DependencyService.
        /// </summary>
        private readonly IJoinLifeService joinLifeService = DependencyService.Get<IJoinLifeService>();

        private string logoNavigationBar;
        private bool isChangemaker;
        private bool isRefreshing;
        private JoinLifeHeaderHomeItem joinLifeHeaderHomeItem;

        public string LogoNavigationBar
        {
            get => logoNavigationBar;
            set => SetProperty(ref logoNavigationBar, value);
        }

        public bool IsChangemaker
        {
            get => isChangemaker;
            set => SetProperty(ref isChangemaker, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public JoinLifeHeaderHomeItem JoinLifeHeaderHomeItem
        {
            get => joinLifeHeaderHomeItem;
            set => SetProperty(ref joinLifeHeaderHomeItem, value);
        }

        public ICommand RefreshCommand { get; }
        public ICommand GoToIndexCommand { get; }
        public ICommand GoToContactCommand { get; }
        public ICommand OnArticleTappedCommand { get; }

        public JoinLifeHomeViewModel(bool isChangemaker) : base(null)
        {
            IsChangemaker = isChangemaker;
            // The configured image value goes through GetGraphQLUrlImage once, here; refresh does
            // not rebuild the logo.
            LogoNavigationBar = RouterUtils.GetGraphQLUrlImage(ConfigurationFacade.Configuration.JoinLife["imageNavigationBar"].ToString());
            // Each command starts its async method without awaiting it. Every method catches its
            // own errors, except RefreshAsync, which relies on the catch inside LoadHomeAsync.
            RefreshCommand = new Command(() => RefreshAsync().ConfigureAwait(false));
            GoToIndexCommand = new Command(() => GoToIndexAsync().ConfigureAwait(false));
            GoToContactCommand = new Command(GoToContact);
            // The tapped card comes in as the command parameter.
            OnArticleTappedCommand = new Command<JoinLifeHomeCardItem>(article => GoToArticleAsync(article).ConfigureAwait(false));

            // Not awaited: the content fills in after construction; errors are logged inside.
            LoadHomeAsync().ConfigureAwait(false);
        }

        private async Task LoadHomeAsync()
        {
            try
            {
                // Read on every load, so a refresh uses whatever content id the configuration
                // holds at that moment.
                var homeContentId = ConfigurationFacade.Configuration.JoinLife["homeContentId"].ToString();
                var content = await joinLifeService.GetHeaderHomeAsync(new JoinLifeHomeHeaderRequest(homeContentId));
                // A null result keeps the previous header, so a failed refresh still shows the
                // last content that loaded.
                if (content != null)
                {
                    JoinLifeHeaderHomeItem = new JoinLifeHeaderHomeItem(content);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            await LoadHomeAsync();
            // Always reached, because LoadHomeAsync swallows its errors, so the refresh indicator
            // is always cleared.
            IsRefreshing = false;
        }

        /// <summary>
        /// The index starts with the choice of a topic.
        /// </summary>
        private async Task GoToIndexAsync()
        {
            try
            {
                // The topic selection gets the same changemaker flag and title as this home.
                await Navigation.PushAsync(new JoinLifeTopicSelectionPage
                {
                    BindingContext = new JoinLifeTopicSelectionViewModel(IsChangemaker) { Title = Title }
                });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task GoToArticleAsync(JoinLifeHomeCardItem article)
        {
            // Cards without a content to open ignore the tap.
            if (string.IsNullOrEmpty(article?.ContentId))
            {
                return;
            }

            try
            {
                // A card opens the index page directly at its own content id, skipping the topic
                // choice.
                await Navigation.PushAsync(new JoinLifeIndexPage
                {
                    BindingContext = new JoinLifeIndexViewModel(article.ContentId, IsChangemaker) { Title = Title }
                });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Writes to the home's contact address; without one there is nothing to open.
        /// </summary>
        private void GoToContact()
        {
            // Before the header has loaded, JoinLifeHeaderHomeItem is null, so the tap is ignored
            // the same way as with an empty contact.
            var contact = JoinLifeHeaderHomeItem?.Contact;
            if (string.IsNullOrEmpty(contact))
            {
                return;
            }

            // The platform service opens an email addressed to the contact.
            PlatformService.SendEmail(contact);
        }
    }
}
