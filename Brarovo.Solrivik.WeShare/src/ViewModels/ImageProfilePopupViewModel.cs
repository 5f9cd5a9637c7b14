/*
 * Holds the image string shown by a profile popup and, when OnAccessInetProfile is called, raises
 * AccessInetProfile with itself as sender if anyone has subscribed.
 */
using System;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class ImageProfilePopupViewModel : WSBaseViewModel
    {
        private string image;

        public string Image
        {
            get { return image; }
            set { SetProperty(ref image, value); }
        }

        public event EventHandler AccessInetProfile;
        public virtual void OnAccessInetProfile()
	    {
		    if (AccessInetProfile != null)
		    {
			    AccessInetProfile(this, new EventArgs());
		    }
	    }
    }
}
