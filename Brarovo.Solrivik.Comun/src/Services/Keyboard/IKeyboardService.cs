/*
 * Declares a single call that hides the on-screen keyboard.
 */
namespace Brarovo.Solrivik.Comun.Services.Keyboard
{
	public interface IKeyboardService
	{
		void HideKeyboard();
	}
}
