/*
 * Models one gallery picture: a GUID id, an ImageSource for display, the raw bytes it may be built
 * from, and favorite and dirty flags. Each setter except ImageAsBytes raises a change notification
 * through SetProperty.
 */
using Xamarin.Forms;
using System;
using System.IO;

namespace Brarovo.Solrivik.Comun.Model
{
    public class GalleryImage : ObservableObject
    {
        private string imageId;
        private ImageSource source;
        private byte[] imageAsBytes;
        private bool favorite;
        private bool dirty;

        /// <summary>
        /// Every new image gets a fresh GUID string as its id, so images never share an id unless
        /// one is assigned later.
        /// </summary>
        public GalleryImage()
        {
            ImageId = Guid.NewGuid().ToString();
        }

        public string ImageId
        {
            get { return imageId; }
            set { SetProperty(ref imageId, value, nameof(ImageId)); }
        }
        public ImageSource Source
        {
            get { return source; }
            set { SetProperty(ref source, value, nameof(Source)); }
        }
        public byte[] ImageAsBytes
        {
            get { return imageAsBytes; }
            set
            {
                // The bytes are stored without a notification of their own; listeners learn of the
                // change through Source, which the next line replaces.
                imageAsBytes = value;
                // The factory wraps the captured array in a new MemoryStream each time it runs, so
                // each load reads from the start.
                Source = ImageSource.FromStream(() => new MemoryStream(value));
            }
        }
        public bool Favorite
        {
            get { return favorite; }
            set { SetProperty(ref favorite, value, nameof(Favorite)); }
        }
        public bool Dirty
        {
            get { return dirty; }
            set { SetProperty(ref dirty, value, nameof(Dirty)); }
        }
    }
}
