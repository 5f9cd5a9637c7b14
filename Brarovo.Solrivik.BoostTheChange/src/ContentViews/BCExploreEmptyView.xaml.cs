using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    /// <summary>
    /// What Explore shows when the filter finds no observation; bound to the Explore view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCExploreEmptyView : ContentView
    {
        public BCExploreEmptyView()
        {
            InitializeComponent();
        }
    }
}
