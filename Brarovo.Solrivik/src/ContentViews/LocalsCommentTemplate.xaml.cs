/*
 * A compiled-XAML Grid with a bindable ParentBindingContext property, so markup can hand the view
 * an outside object separate from its own BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LocalsCommentTemplate : Grid
	{
        /// <summary>
        /// The default value is null and one-way binding is used; with no validation or coercion,
        /// any object is accepted.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
			BindableProperty.Create(
				propertyName: "ParentBindingContext",
				returnType: typeof(object),
				declaringType: typeof(LocalsCommentTemplate),
				defaultValue: default(object),
				defaultBindingMode: BindingMode.OneWay,
				validateValue: null,
				propertyChanged: null,
				propertyChanging: null,
				coerceValue: null,
				defaultValueCreator: null
			);

		public object ParentBindingContext
		{
			get { return GetValue(ParentBindingContextProperty); }
			set { SetValue(ParentBindingContextProperty, value); }
		}

		public LocalsCommentTemplate ()
		{
			// Builds the children declared in the XAML; they do not exist until this runs.
			InitializeComponent ();
		}
	}
}
