using System.Linq;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
#if DEBUG
    [XamlCompilation(XamlCompilationOptions.Skip)]
#else
    [XamlCompilation(XamlCompilationOptions.Compile)]
#endif
    public partial class BoardLoadMoreAnswersTemplate : Grid
    {
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(BoardLoadMoreAnswersTemplate), null, BindingMode.OneWay, null, null, null, null, null);
        /// <summary>
        /// Contexto de enlace del padre
        /// </summary>
        public object ParentBindingContext { get { return GetValue(ParentBindingContextProperty); } set { SetValue(ParentBindingContextProperty, value); } }

        ///// <summary>
        ///// Constructor
        ///// </summary>
        public BoardLoadMoreAnswersTemplate()
        {
            InitializeComponent();
        }
    }
}
