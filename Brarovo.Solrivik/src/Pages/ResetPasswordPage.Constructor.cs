using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The reset page's constructor and named views; its layout is built in code
    /// (ResetPasswordPage.xaml.cs).
    /// </summary>
    public partial class ResetPasswordPage
    {
        Grid MainGrid;
        InetNavigationBar NavigationBar;
        InetEntry OldPassword;
        InetEntry PasswordEntry;
        InetEntry RepeatPasswordEntry;

        public ResetPasswordPage()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Non-generic base bound to ResetPasswordViewModel.
    /// </summary>
    public abstract class ResetPasswordPageXaml : ModelBoundContentPage<ResetPasswordViewModel> { }
}
