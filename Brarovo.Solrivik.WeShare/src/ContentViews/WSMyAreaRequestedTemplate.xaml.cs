/*
 * Grid view holding an extra object value in the Xamarin.Forms bindable property store.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    public partial class WSMyAreaRequestedTemplate : Grid
    {
        /// <summary>
        /// Bindable-property backing lets XAML bindings set this value.
        /// </summary>
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }
    }
}
