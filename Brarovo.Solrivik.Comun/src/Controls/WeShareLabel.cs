/*
 * A Label with bindable LineSpacing (default 1.0) and ReduceLineSpacing (default false).
 * IsTightLabel and LetterSpacing are plain properties, so they cannot be binding targets and raise
 * no change notice.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareLabel : Label
    {
        #region Bindable properties

        /// <summary>
        /// The cast makes the default a float. A double literal would not match the declared float
        /// type, and Create would reject it.
        /// </summary>
        public static readonly BindableProperty LineSpacingProperty =
                   BindableProperty.Create(nameof(LineSpacing), typeof(float), typeof(WeShareLabel),
                    (float)1.0, BindingMode.TwoWay);

        public static readonly BindableProperty ReduceLineSpacingProperty =
            BindableProperty.Create(nameof(ReduceLineSpacing), typeof(bool), typeof(WeShareLabel), false, BindingMode.TwoWay);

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

        public bool IsTightLabel { get; set; }

        public float LetterSpacing { get; set; }

        #endregion Properties
    }
}
