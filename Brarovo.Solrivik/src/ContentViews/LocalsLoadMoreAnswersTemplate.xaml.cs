using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
	/// <summary>
	/// Vista para cargar mas respuestas.
	/// </summary>
	public partial class LocalsLoadMoreAnswersTemplate : Grid
	{
		/// <summary>
		/// Bindable property para el bindingcontext del padre.
		/// </summary>
		public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(LocalsLoadMoreAnswersTemplate));

		/// <summary>
		/// Binding context del padre.
		/// </summary>
		public object ParentBindingContext
		{
			// The XAML tap binding reads LoadMoreAnswersCommand through this property. If nothing
			// sets it, the tap has no command and does nothing.
			get => GetValue(ParentBindingContextProperty);
			set => SetValue(ParentBindingContextProperty, value);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public LocalsLoadMoreAnswersTemplate()
		{
			InitializeComponent();
		}
	}
}
