/*
 * Compiled XAML page that, each time it appears, hands its email entry and comment editor controls
 * to its binding context so that object can use them directly.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSShareFriendPage : WSShareFriendPageXaml
    {
        public WSShareFriendPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The binding context must already be set when the page appears, because its members
            // are assigned here on every appearance.
            this.BindingContext.EmailFriendEntry = this.EmailFriendEntry;
            this.BindingContext.CommentEditor = this.CommentEditor;
        }
    }
}
