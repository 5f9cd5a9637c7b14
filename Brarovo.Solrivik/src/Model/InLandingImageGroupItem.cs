/*
 * Wraps one landing image group and resolves its image path to a URI string through
 * RouterUtils.GetUriFromPath; a null group leaves Image null.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class InLandingImageGroupItem : ObservableObject
    {
        public string Image { get => image; set => SetProperty(ref image, value); }
        private string image;

        public InLandingImageGroupItem(InLandingImageGroup imageGroup)
        {
            if (imageGroup == null)
            {
                return;
            }

            Image = RouterUtils.GetUriFromPath(imageGroup.Image);
        }
    }
}
