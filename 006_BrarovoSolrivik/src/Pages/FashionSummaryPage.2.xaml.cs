using System.Reactive.Linq;

using FFimg = FFImageLoading.Forms;

using GarroRia;
using GarroRia.Behaviors;
using GarroRia.TemplateSelectors;
using GarroRia.Behaviors.FlowListView;
using GarroRia.ItemAnimators.FlowListView;
using GarroRia.WidgetDrawer.FlowListView;

using Brarovo.Comun.ws;
using Brarovo.Solrivik.Decorators;
using Brarovo.Solrivik.ViewModels;
using Brarovo.Service.DataContracts;
using Brarovo.Solrivik.ViewModels.Items;
using Brarovo.Solrivik.Helpers.TemplateSelectors;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;
using DLToolkit.Forms.Controls;
using Toasts.Forms.Plugin.Abstractions;

namespace Brarovo.Solrivik.Pages
{
	/// <summary>
	/// Abstract, non-generic base for the page, closing the generic ModelBoundContentPage over
	/// FashionSummaryViewModel so the XAML page can derive from it without declaring type
	/// arguments.
	/// </summary>
	public abstract class FashionSummaryPageXaml : ModelBoundContentPage<FashionSummaryViewModel> { }
}
