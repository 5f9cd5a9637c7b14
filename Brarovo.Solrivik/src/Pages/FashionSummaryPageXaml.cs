/*
 * Gives the content page base bound to the fashion summary view model a single non-generic,
 * abstract type to derive from.
 */
using System.Reactive.Linq;

using FFimg = FFImageLoading.Forms;

using GarroRia;

using Brarovo.Solrivik.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;
using DLToolkit.Forms.Controls;

namespace Brarovo.Solrivik.Pages
{
	/// <summary>
	/// The body is empty, so derived pages get all their behaviour from the generic base.
	/// </summary>
	public abstract class FashionSummaryPageXaml : ModelBoundContentPage<FashionSummaryViewModel> { }
}
