using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Attached properties for views. Collapsed hides the view, so it takes no room in its layout.
    /// </summary>
    public static class ViewAttached
    {
        public static readonly BindableProperty CollapsedProperty = BindableProperty.CreateAttached(
            "Collapsed", typeof(bool), typeof(ViewAttached), false,
            propertyChanged: (b, o, n) =>
            {
                if (b is VisualElement view)
                {
                    view.IsVisible = !(bool)n;
                }
            });

        public static bool GetCollapsed(BindableObject view)
        {
            return (bool)view.GetValue(CollapsedProperty);
        }

        public static void SetCollapsed(BindableObject view, bool value)
        {
            view.SetValue(CollapsedProperty, value);
        }
    }
}
