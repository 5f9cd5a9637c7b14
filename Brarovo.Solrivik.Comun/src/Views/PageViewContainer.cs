/*
 * A View that holds a Page in a bindable Content property, which has a null default and is
 * registered through the generic expression overload.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Views
{
    public class PageViewContainer: View
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create<PageViewContainer, Page>(s => s.Content, null);

        public Page Content
        {
            get { return (Page)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

    }
}
