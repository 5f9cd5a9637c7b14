/*
 * A Grid view built from compiled XAML that adds one bindable property, ParentBindingContext,
 * which holds any object and starts as null.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSNextTripsPublishedTemplate : Grid
    {

        /// <summary>
        /// The registered name must match the ParentBindingContext wrapper so XAML bindings resolve
        /// to this property.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext",  typeof(object),  typeof(WSNextTripsPublishedTemplate),  null);

        /// <summary>
        /// Reads and writes go through GetValue and SetValue, so bindings and change notifications
        /// see every update.
        /// </summary>
        public object ParentBindingContext{get{ return GetValue(ParentBindingContextProperty);}set{SetValue(ParentBindingContextProperty, value);}}

        public WSNextTripsPublishedTemplate()
        {
            InitializeComponent();
        }

    }
}
