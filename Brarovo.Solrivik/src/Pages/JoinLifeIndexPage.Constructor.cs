/*
 * On the Join Life index page the constructor gives the sections and questions layouts their item
 * templates, and each appearance marks Join Life as the current site.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class JoinLifeIndexPage : JoinLifeIndexPageXaml
    {
        public JoinLifeIndexPage()
        {
            InitializeComponent();

            // Runs after InitializeComponent, once both layouts exist.
            BindableLayout.SetItemTemplate(SectionsLayout, CreateJoinLifeSectionTemplate());
            BindableLayout.SetItemTemplate(QuestionsLayout, CreateQuestionTemplate());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.JoinLifeValue;
        }
    }
}
