/*
 * Declares a page class that passes SolidarityNewsViewModel as the type argument of its generic
 * base and adds no behavior of its own.
 */
using Brarovo.Solrivik.ViewModels;
using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
	public class SolidarityNewsPageXaml
		: ModelBoundContentPage<SolidarityNewsViewModel>
	{
		/// <summary>
		/// The constructor only runs the implicit base constructor call.
		/// </summary>
		public SolidarityNewsPageXaml()
		{
		}
	}
}
