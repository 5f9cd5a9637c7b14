using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Shown instead of the app while the backend is under maintenance.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenancePage : MaintenancePageXaml
    {
        public MaintenancePage()
        {
            InitializeComponent();
        }
    }
}
