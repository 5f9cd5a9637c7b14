using System.IO;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// Clase para el BaseTemplate de Feed.
    /// </summary>
    public partial class FeedBaseTemplate : BaseTemplate
    {
        /// <summary>
        /// BindableProperty para la propiedad FeedMediaView.
        /// </summary>
        public static readonly BindableProperty FeedMediaViewProperty =
            BindableProperty.Create(
                "FeedMediaView",
                typeof(View),
                typeof(FeedBaseTemplate),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: FeedMediaViewChanged);
    }
}
