using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The QR card: the pass's barcode, its title and expiration.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRPage : QRPageXaml
    {
        public QRPage()
        {
            InitializeComponent();
        }
    }
}
