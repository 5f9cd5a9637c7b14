using Brarovo.Solrivik.Comun.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The cookie preference centre: the consent groups with their switches (groups always
    /// active cannot be switched off), accept all, reject all, or save the changed groups.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CookiesPrefCenterPage : CookiesPrefCenterPageXaml
    {
        public CookiesPrefCenterPage()
        {
            InitializeComponent();
        }

        void OnGroupToggled(object sender, ToggledEventArgs e)
        {
            if ((sender as BindableObject)?.BindingContext is SolviTroPreferenceGroup group && group.StatusActive != e.Value)
            {
                group.StatusActive = e.Value;
                BindingContext.OnToggledCommand.Execute(group);
            }
        }
    }
}
