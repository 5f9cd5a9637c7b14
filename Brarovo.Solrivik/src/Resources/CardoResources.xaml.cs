/*
 * Resource dictionary whose constructor loads its entries from matching XAML markup.
 */
namespace Brarovo.Solrivik.Resources
{
    using Xamarin.Forms;

    public partial class CardoResources : ResourceDictionary
    {
        public CardoResources()
        {
            this.InitializeComponent();
        }
    }
}
