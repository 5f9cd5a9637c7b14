using System;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Backs the profile photo popup; raises AccessInetProfile when the user asks to open the INET
    /// profile.
    /// </summary>
    public class ImageProfilePopupViewModel : ISBaseViewModel
    {
        private string image;

        public string Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }

        public event EventHandler AccessInetProfile;

        public void OnAccessSolrivikProfile()
        {
            AccessInetProfile?.Invoke(this, EventArgs.Empty);
        }
    }
}
