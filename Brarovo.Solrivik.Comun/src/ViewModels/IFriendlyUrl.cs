/*
 * Contract for any type exposing a readable and writable friendly URL string.
 */
namespace Brarovo.Solrivik.Comun.ViewModels
{
	public interface IFriendlyUrl
	{
		string FriendlyUrl { get; set; }
	}
}
