using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// Row of an Inquietos comment: author, date, reply, text and, for the owner, the options
    /// button; the commands come from the detail view model (ParentBindingContext).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InquietosCommentTemplate : Grid
    {
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(InquietosCommentTemplate), null, BindingMode.TwoWay);

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public InquietosCommentTemplate()
        {
            InitializeComponent();
        }
    }
}
