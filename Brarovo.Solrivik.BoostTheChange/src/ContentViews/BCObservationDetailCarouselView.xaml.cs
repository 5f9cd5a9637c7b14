/*
 * Wraps a carousel of observation detail cards in a reusable view that exposes the inner carousel
 * and a bindable ShowPickerCommand. Private handlers re-raise inner events as public events,
 * passing the original sender and arguments through unchanged.
 */
namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    using System;
    using System.Windows.Input;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class BCObservationDetailCarouselView : ContentView
    {
        public CarouselView Carousel { get; set; }

        /// <summary>
        /// Registering a bindable property lets data binding set the command; its default is null,
        /// so consumers must allow for no command.
        /// </summary>
        public static readonly BindableProperty ShowPickerCommandProperty = BindableProperty.Create(
            propertyName: "ShowPickerCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(BCObservationDetailCarouselView),
            defaultValue: default(ICommand));

        public ICommand ShowPickerCommand
        {
            get { return (ICommand)GetValue(ShowPickerCommandProperty); }
            set { SetValue(ShowPickerCommandProperty, value); }
        }

        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public event EventHandler SeeMoreDescriptionClicked;

        public event EventHandler StackLayoutSizeChanged;

        public event EventHandler TranslateObservationDescriptionTapped;

        public BCObservationDetailCarouselView()
        {
            this.InitializeComponent();
            // Cards is read after InitializeComponent because the named XAML element is only
            // assigned during that call; read any earlier, it would be null.
            this.Carousel = Cards;
        }

        private void PositionChangedInternal(object sender, PositionChangedEventArgs e)
        {
            // The null-conditional invoke does nothing when no handler is subscribed.
            PositionChanged?.Invoke(sender, e);
        }

        private void SeeMoreDescriptionClickedInternal(object sender, EventArgs e)
        {
            SeeMoreDescriptionClicked?.Invoke(sender, e);
        }

        private void StackLayoutSizeChangedInternal(object sender, EventArgs e)
        {
            StackLayoutSizeChanged?.Invoke(sender, e);
        }

        private void TranslateObservationDescriptionTappedInternal(object sender, EventArgs e)
        {
            TranslateObservationDescriptionTapped?.Invoke(sender, e);
        }
    }
}
