/*
 * Declares an Inquietos page typed to InquietosViewModel through its generic base; the constructor
 * adds nothing.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class InquietosPageXaml : ModelBoundContentPage<InquietosViewModel>
    {
        public InquietosPageXaml()
        {
        }
    }
}
