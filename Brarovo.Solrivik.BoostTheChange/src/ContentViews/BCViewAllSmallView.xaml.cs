/*
 * A tappable grid cell that takes its border color from its bound item and announces taps through
 * MessagingCenter. Whenever the binding context changes, a subcategory with a ParentId has that
 * string read as a hex color, and any other context gets the application's white resource. A tap
 * sends the bound item under a message name chosen by its type.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Converter;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCViewAllSmallView : Grid
    {
        public static readonly BindableProperty BorderColorProperty = 
            BindableProperty.Create(
                "BorderColor",
                typeof(Color),
                typeof(BCSubcategorySmallView),
                null,
                BindingMode.OneWay);
        
        /// <summary>
        /// Backed by BorderColorProperty and reassigned on every binding context change.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return (Color)GetValue(BorderColorProperty);
            }
            set 
            {
                SetValue(BorderColorProperty, value);
            }
        }

        public BCViewAllSmallView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // ParentId is handed to Color.FromHex, so it must hold a hex color string; a null or
            // empty ParentId falls back to white.
            if (BindingContext is Brarovo.Solrivik.BoostTheChange.Model.SubCategoryItem subcategory && !string.IsNullOrEmpty(subcategory.ParentId))
                BorderColor = Color.FromHex(subcategory.ParentId);
            else
                BorderColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
        }

        private void Cell_Tapped(object sender, EventArgs e)
        {            
            // The bound item itself is sent as the message sender; a context of neither type sends
            // nothing.
            if (BindingContext is Brarovo.Solrivik.BoostTheChange.Model.SubCategoryItem)
                MessagingCenter.Instance.Send(BindingContext as Brarovo.Solrivik.BoostTheChange.Model.SubCategoryItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_SUBCATEGORY_SELECTED");
            else if (BindingContext is Brarovo.Solrivik.BoostTheChange.Model.CategoryItem)
                MessagingCenter.Instance.Send(BindingContext as Brarovo.Solrivik.BoostTheChange.Model.CategoryItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_CATEGORY_SELECTED");            
        }
    }
}
