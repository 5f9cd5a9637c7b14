/*
 * A ListView with bindable BorderWidth (default 0) and CornerRadius (default 3), both two-way by
 * default. It attaches a TablonListViewEffect to every instance it constructs.
 */
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonListView : ListView
    {
        #region Bindable properties
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(TablonEntry), 0, BindingMode.TwoWay);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(TablonEntry), 3, BindingMode.TwoWay);
        #endregion Bindable properties

        #region Properties

        public int BorderWidth
        {
            get { return (int)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        #endregion Properties

        public TablonListView() {
            // This runs in the constructor, so each list gets its own effect instance before XAML
            // sets any of its properties.
            Effects.Add(new TablonListViewEffect());
        }
    }
}
