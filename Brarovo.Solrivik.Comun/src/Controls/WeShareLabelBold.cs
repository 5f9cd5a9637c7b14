/*
 * A Label with bindable LineSpacing and ReduceLineSpacing registered against its own type, plus a
 * plain LetterSpacing that cannot be a binding target.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareLabelBold : Label
    {
        #region Bindable properties

        /// <summary>
        /// The float cast keeps the default's type equal to the declared float type, which Create
        /// requires.
        /// </summary>
        public static readonly BindableProperty LineSpacingProperty =
                 BindableProperty.Create(nameof(LineSpacing), typeof(float), typeof(WeShareLabelBold),
                 (float)1.0, BindingMode.TwoWay);

        public static readonly BindableProperty ReduceLineSpacingProperty =
            BindableProperty.Create(nameof(ReduceLineSpacing), typeof(bool), typeof(WeShareLabelBold), false, BindingMode.TwoWay);

        #endregion Bindable properties

        #region Properties

        public float LineSpacing
        {
            get { return (float)GetValue(LineSpacingProperty); }
            set { SetValue(LineSpacingProperty, value); }
        }

        public bool ReduceLineSpacing
        {
            get { return (bool)GetValue(ReduceLineSpacingProperty); }
            set { SetValue(ReduceLineSpacingProperty, value); }
        }

        public float LetterSpacing { get; set; }

        #endregion Properties
    }
}
