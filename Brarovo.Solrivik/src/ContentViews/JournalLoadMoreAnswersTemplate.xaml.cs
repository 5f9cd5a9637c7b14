/*
 * Code-behind for the Grid row that offers to load more answers; its one bindable property holds
 * the parent list's binding context, which the template selector stores on this row's template.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalLoadMoreAnswersTemplate : Xamarin.Forms.Grid
    {
        /// <summary>
        /// One-way property with a null default; cells stay null here until the selector has
        /// written the container's binding context onto the template.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(Object),
                typeof(JournalLoadMoreAnswersTemplate), default(object), BindingMode.OneWay);

        public object ParentBindingContext
        {
            set { SetValue(ParentBindingContextProperty, value); }
            get { return (object) GetValue(ParentBindingContextProperty); }
        }

        public JournalLoadMoreAnswersTemplate()
        {
            InitializeComponent();
        }
    }
}
