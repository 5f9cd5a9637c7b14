using Brarovo.Solrivik.InStories.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Página InStoriesFollowersPage
    /// </summary>
    public partial class ISFollowersPage : ISFollowersPageXaml
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ISFollowersPage() : base()
        {
            InitializeComponent();
        }


#pragma warning disable CS0108
        /// <summary>
        ///  Método ejecutado cuando la página está a punto de convertirse en visible.
        /// </summary>
        protected override void OnAppearing()
#pragma warning restore CS0108
        {

            base.OnAppearing();

            // This runs on every appearance, not once in the constructor, so the bar is set again
            // to Back on the left and AddPublish on the right each time the page comes back into
            // view.
            new NavigationBarConfiguration(
                    leftAction: InStoriesNavigationBar.NavigationAction.Back,
                    rightAction: InStoriesNavigationBar.NavigationAction.AddPublish
                    ).Configure(NavigationBar);
              
            // Enviar la inicialización de la página al ViewModel
            BindingContext.Initialize();
        }
    }
}
