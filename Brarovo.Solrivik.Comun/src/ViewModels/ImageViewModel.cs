/*
 * Holds one bindable Image string, which the second constructor sets after chaining to this(), so
 * BaseViewModel's setup with null navigation and a type-named logger still runs.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ViewModels
{
    public class ImageViewModel : BaseViewModel
    {
        string image;
        public string Image
        {
            get
            {
                return image;
            }
            set
            {
                SetProperty(ref image, value);
            }
        }

        public ImageViewModel() : base()
        {
        }

        public ImageViewModel(string image): this()
        {
            Image = image;
        }
    }
}
