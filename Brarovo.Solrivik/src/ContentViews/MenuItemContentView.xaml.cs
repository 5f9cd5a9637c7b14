/*
 * Renders one menu entry as a Xamarin.Forms view, with a long id and integer width and height as
 * bindable properties, and plain properties for text, icon URL, root flag and drag state. The
 * constructor loads the XAML, binds the view to itself and exposes the XAML element MainLayout
 * through GridMainLayout. DrawBackground reads and writes ImageBackground directly. LayerOpacity
 * keeps its value and applies it only when OpacityLayerView is set.
 */
using System.Timers;
using Brarovo.Solrivik.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItemContentView : ContentView
    {
        #region Constantes

        public const int SWIPE_DISTANCE = 5;

        public const string EVENT_ITEM_TAPPED = "ItemTapped";
        public const string EVENT_ITEM_LONG_TAPPED_CANCEL = "ItemLongTappedCancel";
        public const string EVENT_DRAG_STARTED = "DragStarted";
        public const string EVENT_DRAG_FINISHED = "DragFinished";
        public const string EVENT_DRAG_ENTERED = "MenuDragEntered";
        public const string EVENT_DRAG_EXITED = "MenuDragExited";

        #endregion

        #region Bindable properties

        /// <summary>
        /// These are bindable so the id, width and height can be set through bindings; each
        /// defaults to zero.
        /// </summary>
        public static readonly BindableProperty MenuItemIdProperty =
            BindableProperty.Create(nameof(MenuItemId), typeof(long), typeof(MenuItemContentView), default(long));

        public static readonly BindableProperty ItemWidthProperty =
            BindableProperty.Create(nameof(ItemWidth), typeof(int), typeof(MenuItemContentView), default(int));

        public static readonly BindableProperty ItemHeightProperty =
            BindableProperty.Create(nameof(ItemHeight), typeof(int), typeof(MenuItemContentView), default(int));

        /// <summary>
        /// This has no backing field, so both reading and writing need ImageBackground to be
        /// assigned first.
        /// </summary>
        public bool DrawBackground
        {
            get { return ImageBackground.IsVisible; }
            set { ImageBackground.IsVisible = value; }
        }

        public long MenuItemId
        {
            get => (long)GetValue(MenuItemIdProperty);
            set => SetValue(MenuItemIdProperty, value);
        }

        /// <summary>
        /// Text and IconUrl are plain properties, not bindable, so setting them raises no change
        /// notification.
        /// </summary>
        public string Text { get; set; }
        public string IconUrl { get; set; }

        public int ItemWidth
        {
            get => (int)GetValue(ItemWidthProperty);
            set => SetValue(ItemWidthProperty, value);
        }

        public int ItemHeight
        {
            get => (int)GetValue(ItemHeightProperty);
            set => SetValue(ItemHeightProperty, value);
        }

        double layerOpacity;

        public double LayerOpacity
        {
            get => layerOpacity;

            set
            {
                // The value is stored even when no layer is attached, but it is not pushed to a
                // layer assigned later through OpacityLayerView.
                layerOpacity = value;

                if (OpacityLayerView != null)
                {
                    OpacityLayerView.Opacity = value;
                }
            }
        }


        #endregion

        #region Propiedades

        public bool IsRoot { get; set; }

        public View OpacityLayerView { get; set; }

        public Grid GridMainLayout { get; set; }

        public View ImageBackground { get; set; }

        public Comun.Controls.InetLabelBold Label { get; set; }

        public FFImageLoading.Forms.CachedImage Image { get; set; }

        bool isDragging;
        public bool IsDragging
        {
            get => isDragging; set
            {
                isDragging = value;

            }
        }

        #endregion


        #region Constructores

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        public MenuItemContentView()
        {
            InitializeComponent();

            // Bindings without their own source resolve against this view's own properties, and
            // replacing BindingContext later changes that.
            BindingContext = this;

            // MainLayout is created by InitializeComponent, so this assignment must come after
            // that call.
            GridMainLayout = MainLayout;
        }

        #endregion

    }

}
