/*
 * Shows an observation's detail in a frame whose number can sit on a circle background or, without
 * it, be shown as plain white text with tighter margins. Two bindable properties carry the circle
 * flag and a hex colour string. Each constructor applies the circle flag once, right after loading
 * the XAML.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews.DataTemplate
{
    public partial class ObservationDetailDataTemplate : Frame
    {
        public static readonly BindableProperty ShowBackgroundNumberProperty = BindableProperty.Create(nameof(ShowBackgroundNumber), typeof(bool), typeof(ObservationDetailDataTemplate), true, BindingMode.OneWay);
        /// <summary>
        /// The default is read from application resources once, when the type initializes, so that
        /// resource must already hold a Color or this throws.
        /// </summary>
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(string), typeof(ObservationDetailDataTemplate), (Application.Current.Resources["ColorBlackBoostTheChange"] as Color?).Value.GetHexString(), BindingMode.OneWay);

        public bool ShowBackgroundNumber
        {
            get => (bool)GetValue(ShowBackgroundNumberProperty);
            set => SetValue(ShowBackgroundNumberProperty, value);
        }

        public string Color
        {
            get => (string)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public ObservationDetailDataTemplate()
        {
            this.InitializeComponent();
            this.ChangeVisibility();
        }

        public ObservationDetailDataTemplate(bool showBackgroundNumber)
        {
            this.InitializeComponent();
            // Set before ChangeVisibility so the layout reads the passed flag rather than the
            // default true.
            this.ShowBackgroundNumber = showBackgroundNumber;
            this.ChangeVisibility();
        }

        /// <summary>
        /// Runs only from the constructors, so it applies the flag's value at construction time.
        /// </summary>
        private void ChangeVisibility()
        {
            this.Circle.IsVisible = this.ShowBackgroundNumber;
            if (!this.ShowBackgroundNumber)
            {
                this.Number.TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
                this.NumberGrid.Margin = new Thickness(5, 0, 10, 0);
                this.thisObservationDetailDataTemplate.Margin = new Thickness(0, 8, 6, 0);
            }
        }
    }
}
