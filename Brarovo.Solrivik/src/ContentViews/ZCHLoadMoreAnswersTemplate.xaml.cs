/*
 * Grid shown for load-more-answers rows, whose ParentBindingContext is filled in by the template
 * selector so the row's XAML can bind to the list's context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ZCHLoadMoreAnswersTemplate : Grid
    {
		/// <summary>
		/// Defaults to null and one-way, with no validation.
		/// </summary>
		public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(
			   propertyName: "ParentBindingContext",
			   returnType: typeof(object),
			   declaringType: typeof(ZCHLoadMoreAnswersTemplate),
			   defaultBindingMode: BindingMode.OneWay,
			   validateValue: null,
			   propertyChanging: null);

		public object ParentBindingContext
		{
			get => GetValue(ParentBindingContextProperty);
			set => SetValue(ParentBindingContextProperty, value);
		}

        public ZCHLoadMoreAnswersTemplate()
        {
            InitializeComponent();
        }
    }
}
