/*
 * Declares a page typed to QRInformativeViewModel through its generic base class, adding no
 * behaviour of its own.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public class QRInformativePageXaml : ModelBoundContentPage<QRInformativeViewModel>
    {
        public QRInformativePageXaml()
        {
        }
    }
}
