/*
 * Recurrence-settings page that exposes a bindable parent view model and gives its recurrence
 * dates list an item template once its XAML is loaded.
 */
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSPublishActivityRecurrencePage : WSPublishActivityRecurrencePageXaml
    {
        /// <summary>
        /// Registered with WSPublishActivityViewModel as the value type and null as default, though
        /// the wrapper below exposes it as object.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(WSPublishActivityViewModel), typeof(WSPublishActivityRecurrencePage), null);

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public WSPublishActivityRecurrencePage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the named RecurrenceDatesListView field is
            // only set there.
            RecurrenceDatesListView.ItemTemplate = CreateRecurrenceDateTemplate();
        }

    }
}
