// Stand-in for the Rg.Plugins.Popup package (not served here): the animation settings a popup page carries, held as plain values.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Animations
{
    using Rg.Plugins.Popup.Enums;

    // XAML may write it as an element or as Animation="{animations:ScaleAnimation PositionIn=Bottom, ...}";
    // the XAML loader and XamlC both accept a plain class in that form.
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }

        public double ScaleIn { get; set; }

        public double ScaleOut { get; set; }

        public uint DurationIn { get; set; }

        public Easing EasingIn { get; set; }

        public Easing EasingOut { get; set; }
    }
}
