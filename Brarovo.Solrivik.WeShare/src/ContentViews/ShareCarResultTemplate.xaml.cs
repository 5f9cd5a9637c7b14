/*
 * A Grid built from compiled XAML that holds a second object, alongside its own BindingContext, in
 * the bindable ParentBindingContext property.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareCarResultTemplate : Grid {

        /// <summary>
        /// The property defaults to null and binds one-way, so source changes reach the view but
        /// not back.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(propertyName: "ParentBindingContext", returnType: typeof(Object), declaringType: typeof(ShareCarResultTemplate), defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        public Object ParentBindingContext {
            get { return (Object)GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public ShareCarResultTemplate() {
            // Builds the child elements defined in the XAML.
            InitializeComponent();
        }
    }
}
