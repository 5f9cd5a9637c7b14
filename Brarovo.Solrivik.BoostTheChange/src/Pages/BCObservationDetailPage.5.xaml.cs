/*
 * Defines an observation detail page whose layout comes from compiled XAML, placed on a
 * non-generic intermediate class that fixes BasePage's view model type, and builds card templates
 * bound to the page's selected category colour.
 */
using System.Linq;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.BoostTheChange.Constants;
using Brarovo.Solrivik.BoostTheChange.Events;
using Brarovo.Solrivik.BoostTheChange.Exceptions;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service;
using Brarovo.Solrivik.BoostTheChange.Tracking;
using Brarovo.Solrivik.BoostTheChange.Converters;
using Brarovo.Solrivik.BoostTheChange.ContentViews.DataTemplate;
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Pages.View;
using Egin.Device;
using DataTemplate = Xamarin.Forms.DataTemplate;
using Brarovo.Solrivik.Comun.Converter;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCObservationDetailPage : BCObservationDetailPageXaml
	{	
		public BCObservationDetailPage()
		{
			// Loads the compiled XAML for this page.
			InitializeComponent();
}

		// Card template whose border and accent colour follow the selected category.
		private DataTemplate CreateObservationDetailTemplate()
		{
			// The factory lambda runs each time the template is instantiated, giving every card
			// its own bindings.
			return new DataTemplate(() =>
			{
				var template = new ObservationDetailDataTemplate();
				// Using the page as source makes the path resolve against the page's
				// BindingContext, not the card's own item.
				template.SetBinding(Frame.BorderColorProperty, new Binding("BindingContext.SelectedCategory.Color", source: this));
				template.SetBinding(ObservationDetailDataTemplate.ColorProperty, new Binding("BindingContext.SelectedCategory.Color", source: this));
				return template;
			});
		}
	}

	/// <summary>
	/// XAML compilation is skipped for this intermediate base.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Skip)]	
	public class BCObservationDetailPageXaml : BasePage<BCObservationDetailPageViewModel>
	{

	}
}
