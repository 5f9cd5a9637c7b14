/*
 * A candidate sign-in page whose menu list forwards each tapped CandidateMenu to the view model's
 * MenuItemTappedCommand.
 */
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The candidates' sign-in, then the candidate's menu.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginCandidatesPage : LoginCandidatesPageXaml
    {
        public LoginCandidatesPage()
        {
            InitializeComponent();
        }

        void OnMenuItemTapped(object sender, ItemTappedEventArgs e)
        {
            MenuList.SelectedItem = null;
            // Items of any other type are ignored once the selection is cleared.
            if (e.Item is CandidateMenu menu)
            {
                BindingContext.MenuItemTappedCommand.Execute(menu);
            }
        }
    }
}
