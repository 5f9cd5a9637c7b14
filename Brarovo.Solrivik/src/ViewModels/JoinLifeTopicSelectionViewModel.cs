/*
 * View model for a topic selection screen. At construction it reads the navigation-bar logo and an
 * index structure id from configuration, then starts loading topics in the background. Each
 * content item the service returns becomes a JoinLifeTopic in Topics. Once SubscribeMessages is
 * called, tapped topics arrive through MessagingCenter, and each valid one pushes an index page
 * whose view model gets the topic's content id, the changemaker flag and this title. Subscribing
 * and unsubscribing are left to the caller, and both are keyed on this instance.
 */
using Brarovo.Solrivik.Model.JoinLife;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.ViewModels;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Pages;

namespace Brarovo.Solrivik.ViewModels
{
    public class JoinLifeTopicSelectionViewModel : BaseViewModel
    {
        private string logoNavigationBar;
        public string LogoNavigationBar
        {
            get => logoNavigationBar;
            set => SetProperty(ref logoNavigationBar, value);
        }
        private bool isChangemaker;
        public bool IsChangemaker
        {
            get => isChangemaker;
            set => SetProperty(ref isChangemaker, value);
        }
        private ObservableCollection<JoinLifeTopic> topics;
        public ObservableCollection<JoinLifeTopic> Topics
        {
            get => topics;
            set => SetProperty(ref topics, value);
        }
        public IJoinLifeService JoinLifeService { get; private set; }

        public JoinLifeTopicSelectionViewModel(bool isChangemaker) : base(null)
        {
            JoinLifeService = DependencyService.Get<IJoinLifeService>();
            LogoNavigationBar = RouterUtils.GetGraphQLUrlImage(ConfigurationFacade.Configuration.JoinLife["imageNavigationBar"].ToString());
            IsChangemaker = isChangemaker;

            // Loading is started but not awaited, so the constructor returns before Topics is set
            // and bindings see null until the change notification.
            InitializeAsync().ConfigureAwait(false);
        }

        public void SubscribeMessages()
        {
            // Any JoinLifeTopic message with this key reaches OnTappedTopic until
            // UnsubscribeMessages removes this instance's registration.
            MessagingCenter.Subscribe<JoinLifeTopic>(this, "MESSAGING_CENTER_TAPPED_TOPIC", OnTappedTopic);
        }

        public void UnsubscribeMessages()
        {
            MessagingCenter.Unsubscribe<JoinLifeTopic>(this, "MESSAGING_CENTER_TAPPED_TOPIC");
        }

        private async Task InitializeAsync()
        {
            await LoadTopics();
        }

        private async Task LoadTopics()
        {
            var indexStructureId = ConfigurationFacade.Configuration.JoinLife["indexStructureId"].ToString();
            // An empty id means no request is made and Topics stays null.
            if (string.IsNullOrEmpty(indexStructureId)) return;
            var request = new JoinLifeThemesRequest(indexStructureId);
            ArticleContentPage articleContentPage = null;
            try
            {
                // Service exceptions are only logged, so a failure leaves articleContentPage null
                // and ends at the check below.
                articleContentPage = await JoinLifeService.GetThemesAsync(request);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            if (articleContentPage == null || articleContentPage.Content == null || !articleContentPage.Content.Any()) return;
            var themes = articleContentPage.Content.Select(content => new JoinLifeTopic(content));
            if (themes == null || !themes.Any()) return;
            // The whole collection is replaced rather than filled in place, so SetProperty raises
            // a single change notification.
            Topics = new ObservableCollection<JoinLifeTopic>(themes);
        }

        private void OnTappedTopic(JoinLifeTopic tappedTopic)
        {
            // The task is not awaited, so navigation errors must be handled inside
            // NafigateToTopicAsnyc.
            NafigateToTopicAsnyc(tappedTopic).ConfigureAwait(false);
        }

        private async Task NafigateToTopicAsnyc(JoinLifeTopic tappedTopic)
        {
            // A null topic or one without a content id is ignored, as the next page needs that id.
            if (tappedTopic == null || string.IsNullOrEmpty(tappedTopic.ContentId)) return;
            try
            {
                await Navigation.PushAsync(new JoinLifeIndexPage
                {
                    BindingContext = new JoinLifeIndexViewModel(tappedTopic.ContentId, IsChangemaker)
                    {
                        Title = Title
                    }
                });
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }
    }
}
