/*
 * Declares an attached Thickness property, SafeArea, for any BindableObject, defaulting to zero
 * with one-way binding; the static get and set pair reads and assigns it.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    public class PageAttached
    {
        public static readonly BindableProperty SafeAreaProperty =
            BindableProperty.CreateAttached("SafeArea", typeof(Thickness), typeof(PageAttached), new Thickness(), BindingMode.OneWay);
        public static Thickness GetSafeArea(BindableObject view)
        {
            return (Thickness)view.GetValue(SafeAreaProperty);
        }

        public static void SetSafeArea(BindableObject view, Thickness value)
        {
            view.SetValue(SafeAreaProperty, value);
        }
    }
}
