/*
 * Holds a bindable shortcut's link and title together with its landing's Id.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class ShortcutItem : ObservableObject
    {
        private string landingId;
        private string link;
        private string title;

        public string LandingId
        {
            get => landingId;
            set => SetProperty(ref landingId, value);
        }
        public string Link
        {
            get => link;
            set => SetProperty(ref link, value);
        }
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public ShortcutItem(Service.Model.Shortcut shortcut, Service.Model.Landing landing)
        {
            // Null-conditional reads let either argument be null. In that case the matching values
            // stay null.
            LandingId = landing?.Id;
            Title = shortcut?.DirectAccessTitle;
            Link = shortcut?.DirectAccessLink;
        }
    }
}
