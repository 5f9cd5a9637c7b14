/*
 * Code-behind for the Grid row used for next trips whose advertisement is not published.
 * NextTripsTemplateSelector fills in its ParentBindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSNextTripsRequestedTemplate : Grid
    {
        public object ParentBindingContext { get; set; }

        /// <summary>
        /// NextTripsTemplateSelector sets this on the DataTemplate, which passes the list
        /// container's BindingContext to each row it creates.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
        BindableProperty.Create(propertyName: "ParentBindingContext", returnType: typeof(object), declaringType: typeof(WSNextTripsRequestedTemplate), defaultValue: null);


        public WSNextTripsRequestedTemplate()
        {
            InitializeComponent();
        }
    }
}
