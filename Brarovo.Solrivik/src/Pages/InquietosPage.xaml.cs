/*
 * On first appearance the page sets the shared current site value to InetValue and then starts
 * loading the inquietos list through its binding context.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
	/// Página que muestra la lista de inquietos
	/// </summary>
	public partial class InquietosPage : InquietosPageXaml
    {
        #region Constructor

        /// <summary>
        /// Constructor por defecto.
        /// </summary>
        public InquietosPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Métodos

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.InetValue;
            // The load is started but not awaited, so the method returns before the list has
            // arrived.
            BindingContext.GetInquietosListAsync().ConfigureAwait(false);
        }
        #endregion
    }
}
