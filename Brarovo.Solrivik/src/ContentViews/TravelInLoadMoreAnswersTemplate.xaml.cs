/*
 * Row view for the "load more answers" entry, whose layout comes from compiled XAML. It exposes
 * ParentBindingContext so the template selector can give it the list's binding context, letting
 * the row bind past its own item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInLoadMoreAnswersTemplate : Grid
    {
        public TravelInLoadMoreAnswersTemplate()
        {
            // Builds the XAML-defined children, so it must run before any of them are used.
            InitializeComponent();
        }

        /// <summary>
        /// One-way and without a change callback, so the value is only stored for XAML bindings to
        /// read.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(
                nameof(ParentBindingContext),
                typeof(object),
                typeof(TravelInLoadMoreAnswersTemplate),
                propertyChanging: null,
                defaultBindingMode: BindingMode.OneWay);

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }
    }
}
