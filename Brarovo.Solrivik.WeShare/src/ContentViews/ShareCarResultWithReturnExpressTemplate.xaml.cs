using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    /// <summary>
    /// Card of an express search result that has a return trip: the one-way express card with the
    /// return time in place of the arrow.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareCarResultWithReturnExpressTemplate : Grid
    {
        /// <summary>
        /// The checkbox takes CheckBoxCommand from here, because the card's own BindingContext is
        /// the ride, which it passes as the parameter.
        /// </summary>
        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(ShareCarResultWithReturnExpressTemplate), default(object), BindingMode.OneWay);

        public ShareCarResultWithReturnExpressTemplate()
        {
            InitializeComponent();
        }
    }
}
