/*
 * Code-behind of the public article page: it only builds the compiled XAML layout, whose bindings
 * resolve against PublicNewsDetailViewModel.
 */
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// One public article.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublicNewsDetailPage : PublicNewsDetailPageXaml
    {
        public PublicNewsDetailPage()
        {
            InitializeComponent();
        }
    }
}
