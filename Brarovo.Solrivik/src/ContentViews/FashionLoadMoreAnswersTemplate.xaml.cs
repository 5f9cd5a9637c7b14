/*
 * Code-behind for the load-more row shown under a comment's answers: it loads its XAML layout and
 * exposes one bindable property through which the template selector passes the list container's
 * binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FashionLoadMoreAnswersTemplate : Grid
    {

        public FashionLoadMoreAnswersTemplate()
        {
            InitializeComponent(); 
        }

        /// <summary>
        /// The property is untyped and stays null until the selector sets it on the template.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create("ParentBindingContext", typeof(object), typeof(FashionLoadMoreAnswersTemplate));


        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }
    }
}
