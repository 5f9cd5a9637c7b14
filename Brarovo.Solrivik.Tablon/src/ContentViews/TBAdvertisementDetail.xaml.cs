/*
 * Displays one advertisement's details as a grid control whose bindable properties hold the
 * advertisement and a set of commands. Button and tap handlers re-raise each interaction as an
 * event carrying the current advertisement, leaving the action to the host. The constructor loads
 * the XAML, points the inner grid's bindings at the control itself, installs the image carousel
 * template and arranges the two sections for the device idiom. Once an advertisement is assigned,
 * the control listens for its characteristics updates and forwards them to the characteristics
 * view.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Tablon.Controls;
using Brarovo.Solrivik.Tablon.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ContentViews {
    public partial class TBAdvertisementDetail : Grid {
        /// <summary>
        /// Backed by AdvertisementItemProperty, so assigning it raises OnPropertyChanged, which
        /// hooks the item's characteristics-updated event.
        /// </summary>
        public AdvertisementItem AdvertisementItem {
            get { return (AdvertisementItem)this.GetValue(AdvertisementItemProperty); }
            set { this.SetValue(AdvertisementItemProperty, value); }
        }

        /// <summary>
        /// Each command property keeps its value in the matching bindable property, so it can be
        /// set through a binding as well as directly.
        /// </summary>
        public System.Windows.Input.ICommand TranslatorCommand {
            get { return (System.Windows.Input.ICommand)this.GetValue(TranslatorCommandProperty); }
            set { this.SetValue(TranslatorCommandProperty, value); }
        }

        public System.Windows.Input.ICommand BackwardCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue(BackwardCommandProperty); }
            set { this.SetValue(BackwardCommandProperty, value); }
        }

        public System.Windows.Input.ICommand ShareCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue(ShareCommandProperty); }
            set { this.SetValue(ShareCommandProperty, value); }
        }

        public System.Windows.Input.ICommand ReportCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue(ReportCommandProperty); }
            set { this.SetValue(ReportCommandProperty, value); }
        }

        public System.Windows.Input.ICommand FavoriteCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue(FavoriteCommandProperty); }
            set { this.SetValue(FavoriteCommandProperty, value); }
        }

        public System.Windows.Input.ICommand MakeCallCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue(MakeCallCommandProperty); }
            set { this.SetValue(MakeCallCommandProperty, value); }
        }

        public System.Windows.Input.ICommand MapTapCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue(MapTapCommandProperty); }
            set { this.SetValue(MapTapCommandProperty, value); }
        }

        public System.Windows.Input.ICommand ContactMailCommand
        {
            get { return (System.Windows.Input.ICommand)this.GetValue(ContactMailCommandProperty); }
            set { this.SetValue(ContactMailCommandProperty, value); }
        }

        /// <summary>
        /// Every event hands subscribers the current AdvertisementItem, which is null if none has
        /// been assigned yet.
        /// </summary>
        public event EventHandler<AdvertisementItem> OnSharedClicked;
        public event EventHandler<AdvertisementItem> OnReportClicked;
        public event EventHandler<AdvertisementItem> OnTranslatorClicked;
        public event EventHandler<AdvertisementItem> OnBackwardClicked;
        public event EventHandler<AdvertisementItem> OnFavoriteClicked;
        public event EventHandler<AdvertisementItem> OnMakeCallClicked;
        public event EventHandler<AdvertisementItem> OnAddressMapClicked;
        public event EventHandler<AdvertisementItem> OnContactMailClicked;
        public event EventHandler<ImageCollection> OnImagesClicked;

        public TBAdvertisementDetail() {
            InitializeComponent();
            // Bindings inside MainGrid resolve against this control's own properties, while the
            // control's BindingContext stays the one inherited from its parent.
            this.MainGrid.BindingContext = this;
            // The carousel's item template is built in code rather than declared in the markup.
            this.CarouselView.ItemTemplate = CreateImageItemTemplate();
            ConfigureGrid();
        }

        void ConfigureGrid()
        {
            // On non-tablets the two sections stack, each spanning both columns, with Grid_1 in
            // row 0 and Grid_2 in row 1. On tablets they sit side by side, each spanning both
            // rows, with Grid_1 in column 0 and Grid_2 in column 1.
            if (Device.Idiom != TargetIdiom.Tablet)
            {
                Grid.SetColumnSpan(Grid_1, 2);
                Grid.SetColumnSpan(Grid_2, 2);

                Grid.SetRow(Grid_1, 0);
                Grid.SetRow(Grid_2, 1);
            }
            else
            {
                Grid.SetRowSpan(Grid_1, 2);
                Grid.SetRowSpan(Grid_2, 2);

                Grid.SetColumn(Grid_1, 0);
                Grid.SetColumn(Grid_2, 1);
            }
        }

        protected override void OnPropertyChanged(string propertyName = null) {
            base.OnPropertyChanged(propertyName);
            // Removing the handler before adding it keeps a single subscription when the same item
            // is assigned more than once.
            if (propertyName == AdvertisementItemProperty.PropertyName && AdvertisementItem != null) {
                AdvertisementItem.CharacteristicsUpdated -= AdvertisementItem_CharacteristicsUpdated;
                AdvertisementItem.CharacteristicsUpdated += AdvertisementItem_CharacteristicsUpdated;
            }
        }

        void AdvertisementItem_CharacteristicsUpdated(object sender, EventArgs e) {
            // Passes the characteristics view and the current item in both item positions of its
            // change handler.
            TBCharacteristicsView.CharacteristicsItemsChanged(this.TBCharacteristicsView, AdvertisementItem, this.AdvertisementItem);
        }

        public void ScrollToTop() {
            // The scroll runs without animation, and the returned task is not awaited, so the
            // method returns before the scroll completes.
            this.MainScrollView.ScrollToAsync(0, 0, false).ConfigureAwait(false);
        }

        void OnTranslateButtonClicked(object sender, EventArgs e) {
            // Each click handler below forwards its tap unchanged, only attaching the current
            // advertisement.
            OnTranslatorClicked?.Invoke(this, AdvertisementItem);
        }

        void OnBackwardButtonClicked(object sender, EventArgs e)
        {
            OnBackwardClicked?.Invoke(this, AdvertisementItem);
        }

        void OnShareButtonClicked(object sender, EventArgs e)
        {
            OnSharedClicked?.Invoke(this, AdvertisementItem);
        }

        void OnFavoriteButtonClicked(object sender, EventArgs e)
        {
            OnFavoriteClicked?.Invoke(this, AdvertisementItem);
        }

        void OnReportButtonClicked(object sender, EventArgs e)
        {
            OnReportClicked?.Invoke(this, AdvertisementItem);
        }
                
        void OnMakeCallButtonClicked(object sender, EventArgs e)
        {
            OnMakeCallClicked?.Invoke(this, AdvertisementItem);
        }

        void OnAddressMapImageClicked(object sender, EventArgs e)
        {
            OnAddressMapClicked?.Invoke(this, AdvertisementItem);
        }

        void OnContactEmailButtonClicked(object sender, EventArgs e)
        {
            OnContactMailClicked?.Invoke(this, AdvertisementItem);
        }

        void OnImagesCarrouselClicked(object sender, EventArgs e)
        {
            // Unlike the other events, the sender here is the control's BindingContext. The image
            // shown is looked up by the carousel's SelectedIndex, so with SelectedIndex 2 the
            // event carries the full Images list and Images[2] as the selected image.
            OnImagesClicked?.Invoke(this.BindingContext, new ImageCollection(this.AdvertisementItem.Images, this.AdvertisementItem.Images[ CarouselView.SelectedIndex]));            
        }

    }

}
