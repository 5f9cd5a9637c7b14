/*
 * Lays out one board item as a RelativeLayout compiled from XAML, with a one-way bindable
 * ParentBindingContext property; whenever the binding context becomes a BoardsItem, it sets its
 * own margin from the item's column index.
 */
namespace Brarovo.Solrivik.ContentViews {
    using FFImageLoading.Forms;
    using Brarovo.Solrivik.Model;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

   

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoardDataTemplate : RelativeLayout {
        /// <summary>
        /// Defaults to null.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(BoardDataTemplate), null, BindingMode.OneWay);

        /// <summary>
        /// Gets or sets the parent binding context.
        /// </summary>
        /// <value>The parent binding context.</value>
        public object ParentBindingContext {
            get {
                return GetValue(ParentBindingContextProperty);
            }
            set {
                SetValue(ParentBindingContextProperty, value);
            }
        }

        public BoardDataTemplate() {
            InitializeComponent();
        }


        /// <summary>
        /// Called when binding context is changed.
        /// </summary>
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();

            // Any other context type gives null here, so the margin keeps its previous value.
            BoardsItem boardsItem = BindingContext as BoardsItem;

            if (boardsItem != null) {
                // Column 0 gets a left margin of 8 and a right margin of 3; every other index gets
                // 3 on the left and 8 on the right.
                this.Margin = boardsItem.ListViewColumnIndex == 0 ? new Thickness(8, 3, 3, 3) : new Thickness(3, 3, 8, 3);
            }
        }
    }
}
