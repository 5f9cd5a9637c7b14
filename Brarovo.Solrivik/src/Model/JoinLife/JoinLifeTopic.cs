/*
 * Represents a tappable topic with a title and content id, built either from plain strings or from
 * an article's title field. Tapping runs TappedCommand, which publishes the topic through
 * Xamarin.Forms MessagingCenter under a fixed message name.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Model.JoinLife
{
    public class JoinLifeTopic : ObservableObject
    {
        private string title;
        public string Title
        {
            // The title is stored as given and returned upper-cased with the invariant culture;
            // null stays null.
            get => title?.ToUpperInvariant();
            set => SetProperty(ref title, value);
        }

        private string contentId;
        public string ContentId
        {
            get => contentId;
            set => SetProperty(ref contentId, value);
        }
        
        public ICommand TappedCommand { get; private set; }

        public event EventHandler<JoinLifeTopic> Tapped;
        
        /// <summary>
        /// The public constructors chain here, so TappedCommand is always set.
        /// </summary>
        protected JoinLifeTopic()
        {
            TappedCommand = new Command(TappedCommandHandler);
        }
        
        public JoinLifeTopic(string description, string contentId)
            :this()
        {
            Title = description;
            ContentId = contentId;
        }

        public JoinLifeTopic(ArticleContent content)
        :this()
        {
            ContentId = content.ContentId;
            // Takes the first value of the first field whose path is "title"; the title is null
            // when no such field exists or it has no Value list.
            Title = content?.Content?.ContentFields?.FirstOrDefault(it => it?.Path == "title")?.Value?.First();
        }

        /// <summary>
        /// Subscribers receive this topic instance as the sender.
        /// </summary>
        private void TappedCommandHandler()
            => MessagingCenter.Send(this, "MESSAGING_CENTER_TAPPED_TOPIC");
    }
}
