/*
 * Comment template built on Grid that exposes a bindable ParentBindingContext, so a caller can
 * hand it an object besides its own binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Converter;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BoardCommentTemplate : Grid
	{
        /// <summary>
        /// Defaults to null and binds two-way, so a value set on the view flows back to its bound
        /// source.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(BoardCommentTemplate), null, BindingMode.TwoWay);

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public BoardCommentTemplate ()
		{
			InitializeComponent ();
		}
	}
}
