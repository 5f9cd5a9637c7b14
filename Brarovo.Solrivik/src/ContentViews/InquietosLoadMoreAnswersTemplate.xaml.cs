/*
 * Grid shown as a list row that offers to load more answers, with a ParentBindingContext so its
 * XAML can reach the list's context as well as its own item.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InquietosLoadMoreAnswersTemplate : Grid
	{
        /// <summary>
        /// One-way, and null until the template selector sets it on the template.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(InquietosLoadMoreAnswersTemplate), null, BindingMode.OneWay);

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public InquietosLoadMoreAnswersTemplate ()
		{
			InitializeComponent ();
		}
	}
}
