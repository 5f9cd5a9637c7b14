/*
 * Defines the create-idea page, compiled from XAML, whose base page is bound to a
 * BCCreateIdeaViewModel through a non-generic intermediate class.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCCreateIdeaPage : BCCreateIdeaPageXaml
    {
        public BCCreateIdeaPage()
        {
            // Builds the controls declared in the page's XAML; without this call the page shows
            // none of them.
            InitializeComponent();
        }
    }

    /// <summary>
    /// Fixes the generic base to one view model, giving the XAML partial class a non-generic type
    /// to derive from.
    /// </summary>
    public class BCCreateIdeaPageXaml : ModelBoundContentPage<BCCreateIdeaViewModel>
    {
        public BCCreateIdeaPageXaml()
        {
        }
    }
}
