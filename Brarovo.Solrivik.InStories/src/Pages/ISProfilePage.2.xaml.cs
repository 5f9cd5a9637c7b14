/*
 * Constructs the profile page, building its layout from the XAML file named in the attribute.
 */
using Brarovo.Solrivik.InStories.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlFilePath("Pages/Profile/ISProfilePage.xaml")]
    public partial class ISProfilePage : ISProfilePageXaml
    {
        public ISProfilePage()
        {
            // Loads the XAML layout; named elements stay unset until this call runs.
            InitializeComponent();
        }
    }
}
