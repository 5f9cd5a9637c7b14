/*
 * Defines a page tied to RecoveredUserViewModel through the generic ModelBoundContentPage base,
 * with its layout compiled from XAML at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Services;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Closes the generic base over the view model so the partial page class derives from a
    /// non-generic type.
    /// </summary>
    public class RecoveredUserPageXaml : ModelBoundContentPage<Brarovo.Solrivik.ViewModels.RecoveredUserViewModel> { }

     [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecoveredUserPage : RecoveredUserPageXaml
    {
        public RecoveredUserPage()
        {
            // Builds the XAML-declared elements; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
