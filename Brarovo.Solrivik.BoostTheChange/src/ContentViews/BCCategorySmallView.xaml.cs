using System;
using Brarovo.Solrivik.BoostTheChange.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    /// <summary>
    /// Las categorias del buscador de marcas en formato small
    /// </summary>
    public partial class BCCategorySmallView : Grid
    {
        /// <summary>
        /// Inicializar
        /// </summary>
        public BCCategorySmallView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Evento al pulsar un filtro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Cell_Tapped(object sender, EventArgs e)
        {
            // Subscribers must use sender type CategoryItem and this exact message string. The
            // `as` cast yields null when BindingContext is not a CategoryItem.
            MessagingCenter.Instance.Send(BindingContext as CategoryItem, "MESSAGING_CENTER_BOOST_THE_CHANGE_CATEGORY_SELECTED");
        }
    }

}
