/*
 * Grid that exposes a two-way bindable ErrorMessage, empty by default, and makes itself the
 * binding context of its XAML MainLayout so the layout can bind to it.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    public partial class TBValidationMessage : Grid
    {
        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(TBValidationMessage), "", BindingMode.TwoWay);
        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        public TBValidationMessage()
		{
			InitializeComponent();
            MainLayout.BindingContext = this;
		}
    }
}
