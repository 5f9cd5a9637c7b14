/*
 * Pairs a page type with ZHCustomerCareViewModel through its generic base class, adding no members
 * or logic of its own.
 */
namespace Brarovo.Solrivik.Pages
{
	public class ZHCustomerCarePageXaml : ModelBoundContentPage<Brarovo.Solrivik.ViewModels.ZHCustomerCareViewModel>
	{
		public ZHCustomerCarePageXaml()
		{
		}
	}
}
