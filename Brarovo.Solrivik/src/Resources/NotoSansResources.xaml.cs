/*
 * Resource dictionary whose only code is the constructor, which loads its entries from XAML.
 */
namespace Brarovo.Solrivik.Resources
{
    using Xamarin.Forms;

    public partial class NotoSansResources : global::Xamarin.Forms.ResourceDictionary
    {
        public NotoSansResources()
        {
            this.InitializeComponent();
        }
    }
}
