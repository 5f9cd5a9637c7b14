/*
 * Holds the named views of the Join Life home page. After InitializeComponent it gives the page a
 * fresh name scope that holds the page under the name thisJoinLifeHomePage. Each appearance marks
 * Join Life as the current site.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.Pages
{
    public partial class JoinLifeHomePage : JoinLifeHomePageXaml
    {
        private InetNavigationBar NavigationBar;
        private Grid HomePill;
        private CachedImage HomePillImage;
        /// <summary>
        /// The new modifier hides the page's inherited Title, so within this class Title means this
        /// label.
        /// </summary>
        private new InetLabel Title;
        private BindableStackLayout JoinLifeListView;
        private JoinLifeHomePage thisJoinLifeHomePage;

        public JoinLifeHomePage()
        {
            InitializeComponent();
            // The article cards find the page (and its OnArticleTappedCommand) by this name.
            NameScope.SetNameScope(this, new NameScope());
            ((INameScope)NameScope.GetNameScope(this)).RegisterName(nameof(thisJoinLifeHomePage), thisJoinLifeHomePage);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, not only the first, so coming back to this page sets
            // the site value again.
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.JoinLifeValue;
        }

        private sealed partial class ArticleTemplate
        {
            internal object[] parentValues;
            internal JoinLifeHomePage root;
        }
    }
}
