/*
 * A Grid whose content is built from its XAML, with a bindable ParentBindingContext property that
 * can hold any object alongside the view's own BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews {
   public partial class ShareCarResultWithReturnTemplate : Grid {
		/// <summary>
		/// Defaults to null and binds one-way by default.
		/// </summary>
		public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(ShareCarResultWithReturnTemplate), null, BindingMode.OneWay, null);
		public object ParentBindingContext { get { return GetValue(ParentBindingContextProperty); } set { SetValue(ParentBindingContextProperty, value); } }

		public ShareCarResultWithReturnTemplate () {
			// Builds the XAML-declared children.
			InitializeComponent ();
		}
	}
}
