using System;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    /// <summary>
    /// A subcategory chip of Explore, bordered with the colour of its category; a tap selects it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCSubcategorySmallView : Grid
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(BCSubcategorySmallView), null, BindingMode.OneWay);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public BCSubcategorySmallView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The colour of the category the subcategory belongs to; white when it is not found.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var color = BindingContext is SubCategoryItem subcategory
                ? BCGlobals.CategoryPageItem?.CategoryItems?.FirstOrDefault(category => category.CategoryParent?.SubCategoryId == subcategory.ParentId)?.Color
                : null;
            BorderColor = !string.IsNullOrEmpty(color) ? Color.FromHex(color) : (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
        }

        private void Cell_Tapped(object sender, EventArgs e)
        {
            if (BindingContext is SubCategoryItem subcategory)
            {
                MessagingCenter.Instance.Send(subcategory, "MESSAGING_CENTER_BOOST_THE_CHANGE_SUBCATEGORY_SELECTED");
            }
        }
    }
}
