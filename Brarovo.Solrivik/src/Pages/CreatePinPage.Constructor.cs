namespace Brarovo.Solrivik.Pages
{
    using System.Runtime.CompilerServices;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using ViewModels;
    using ContentViews;
    using Xamarin.Forms;
    using Brarovo.Solrivik.Comun.Controls;
    using Comun.ContentViews;
    using Brarovo.Solrivik.Utils;

    public partial class CreatePinPage : CreatePinPageXaml
    {
        /// <summary>
        /// Builds the page in two steps: load the markup first, then attach listeners.
        /// </summary>
        public CreatePinPage ()
        {
            InitializeComponent();
            // Must follow InitializeComponent so the controls the listeners use already exist.
            this.InitializeListeners();
        }

        /// <summary>
        /// Names the page's views (as a XAML page would), so the retry dialog of a failed request
        /// finds its RetryModal here and the keys can be told apart by name.
        /// </summary>
        void InitializeListeners()
        {
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName(nameof(RetryModal), RetryModal);
            nameScope.RegisterName(nameof(DeleteImage), DeleteImage);
            DeleteImage.StyleId = nameof(DeleteImage);
        }
    }

    /// <summary>
    /// This non-generic base gives the markup a type to name, since XAML cannot name the generic
    /// base class directly.
    /// </summary>
    public abstract class CreatePinPageXaml : ModelBoundContentPage<CreatePinViewModel>
    {

    }
}
