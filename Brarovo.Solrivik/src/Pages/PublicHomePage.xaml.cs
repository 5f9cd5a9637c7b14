using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The public home: the landing's sections and menu, and the employee access.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublicHomePage : PublicHomePageXaml
    {
        public PublicHomePage()
        {
            InitializeComponent();
        }

        void OnSectionTapped(object sender, ItemTappedEventArgs e)
        {
            SectionsList.SelectedItem = null;
            BindingContext.SectionTappedCommand.Execute(e.Item as PublicSection);
        }
    }
}
