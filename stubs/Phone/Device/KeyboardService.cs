// Stand-in for the Android head's Services/KeyboardService.cs: hiding the soft keyboard clears the focus of the
// focused view on the screen.
using System.Linq;
using Brarovo.Solrivik.Comun.Services.Keyboard;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    public class KeyboardService : IKeyboardService
    {
        public void HideKeyboard()
        {
            var app = Application.Current;
            foreach (var page in Screen.ShownPages(app))
            {
                foreach (var view in Screen.Visible(page).OfType<VisualElement>().Where(v => v.IsFocused).ToList())
                {
                    view.Unfocus();
                }
            }
        }
    }
}
