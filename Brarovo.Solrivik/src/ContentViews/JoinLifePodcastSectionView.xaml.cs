/*
 * A Grid-based view holds one podcast-section item in a bindable property, so a page can bind data
 * to it, and its constructor builds the layout.
 */
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class JoinLifePodcastSectionView : Grid
    {
        public JoinLifePodcastSectionItem JoinLifePodcastSection
        {
            // The value lives in the bindable-property store, not a field, so bindings and change
            // notifications see every set made through SetValue.
            get { return (JoinLifePodcastSectionItem)GetValue(JoinLifePodcastSectionProperty); }
            set { SetValue(JoinLifePodcastSectionProperty, value); }
        }

        /// <summary>
        /// Defaults to null with OneWay binding, so data flows only from the source into the view,
        /// and no validation, coercion or change callback runs.
        /// </summary>
        public static readonly BindableProperty JoinLifePodcastSectionProperty = BindableProperty.Create(
            nameof(JoinLifePodcastSection),
            typeof(JoinLifePodcastSectionItem),
            typeof(JoinLifePodcastSectionView),
            propertyChanging: null,
            propertyChanged: null,
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            coerceValue: null);

        public JoinLifePodcastSectionView()
        {
            // Must run first, because it builds the view's children from the partial class's
            // markup.
            InitializeComponent();
        }
    }
}
