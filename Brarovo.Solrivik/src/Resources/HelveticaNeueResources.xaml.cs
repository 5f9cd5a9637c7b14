/*
 * Resource dictionary with no code of its own; InitializeComponent fills it from XAML markup.
 */
namespace Brarovo.Solrivik.Resources
{
    using Xamarin.Forms;

    public partial class HelveticaNeueResources : global::Xamarin.Forms.ResourceDictionary
    {
        public HelveticaNeueResources()
        {
            this.InitializeComponent();
        }
    }
}
