/*
 * Button subclass that adds two bindable integer settings, MinHeight and MaxLines. Because they go
 * through the bindable property system, styles and bindings can set them. The class itself only
 * stores them.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{

    public class GeneralButton : Button
    {
        /// <summary>
        /// MinHeight defaults to 50 and MaxLines to 2 when nothing sets them.
        /// </summary>
        public static readonly BindableProperty MinHeightProperty = BindableProperty.Create("MinHeight", typeof(int), typeof(GeneralButton), 50);
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create("MaxLines", typeof(int), typeof(GeneralButton), 2);

        /// <summary>
        /// Gets or sets the min height.
        /// </summary>
        /// <value>The minimum height.</value>
        public int MinHeight
        {
            get
            {
                return (int)this.GetValue(MinHeightProperty);
            }
            set
            {
                this.SetValue(MinHeightProperty, value);
            }
        }

        public int MaxLines
        {
            get
            {
                return (int)this.GetValue(MaxLinesProperty);
            }
            set
            {
                this.SetValue(MaxLinesProperty, value);
            }
        }
    }
}
