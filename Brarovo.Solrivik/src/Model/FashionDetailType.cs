/*
 * Kinds of fashion detail; Icon is zero and the default value.
 */
namespace Brarovo.Solrivik.Model
{
	public enum FashionDetailType
	{	
		Icon,
		Trend,
		News
	}
}
