/*
 * Cell for the load-more-answers row of the comments list. Its ParentBindingContext, bound
 * two-way, gets the list container's binding context from ZHCommentsTemplateSelector; the layout
 * comes from the XAML part of the class.
 */
using Xamarin.Forms;


namespace Brarovo.Solrivik.ContentViews
{
	public partial class ZHLoadMoreAnswersTemplate : Grid
	{
		#region Properties
		public object ParentBindingContext
		{
			get => GetValue(ParentBindingContextProperty);
			set => SetValue(ParentBindingContextProperty, value);
		}
		#endregion

		#region Bindable Properties
		public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(ZHLoadMoreAnswersTemplate), null, BindingMode.TwoWay);
		#endregion

		#region Constructors
		public ZHLoadMoreAnswersTemplate()
		{
			InitializeComponent();
		}
		#endregion
	}
}
