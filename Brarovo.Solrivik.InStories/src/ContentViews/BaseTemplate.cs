using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// Base of the list row templates: besides the row's own item (BindingContext) a row knows the
    /// list's view model (ParentBindingContext), whose commands it calls, and the list itself.
    /// </summary>
    public class BaseTemplate : ContentView
    {
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(BaseTemplate));

        public static readonly BindableProperty ParentContainerProperty =
            BindableProperty.Create(nameof(ParentContainer), typeof(BindableObject), typeof(BaseTemplate));

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        public BindableObject ParentContainer
        {
            get => (BindableObject)GetValue(ParentContainerProperty);
            set => SetValue(ParentContainerProperty, value);
        }
    }
}
