/*
 * BoxView subclass that carries two gradient end colours and an Inverse flag as bindable
 * properties. The ends default to Black and White, and Inverse is off by default.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class GradientBoxView : BoxView
    {
        public GradientBoxView()
        {
            // This runs before any caller or XAML can set StartColour, so it copies the default
            // Black. Later changes to StartColour are not pushed into BackgroundColor by this
            // class.
            BackgroundColor = StartColour;
        }

        public static readonly BindableProperty StartColourProperty =
          BindableProperty.Create("StartColour", typeof(Color), typeof(GradientBoxView), Color.Black);
        public Color StartColour
        {
            get { return (Color)GetValue(StartColourProperty); }
            set { SetValue(StartColourProperty, value); }
        }

        public static readonly BindableProperty EndColourProperty =
            BindableProperty.Create("EndColour", typeof(Color), typeof(GradientBoxView), Color.White);
        public Color EndColour
        {
            get { return (Color)GetValue(EndColourProperty); }
            set { SetValue(EndColourProperty, value); }
        }

        public static readonly BindableProperty InverseProperty =
           BindableProperty.Create("Inverse", typeof(bool), typeof(GradientBoxView), false);
        public bool Inverse
        {
            get { return (bool)GetValue(InverseProperty); }
            set { SetValue(InverseProperty, value); }
        }
    }
}
