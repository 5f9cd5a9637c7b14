using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The constructor of InLandingPage (its view is built in code, InLandingPage.Layout.cs) and
    /// the item loaders the header, pill and footer templates of InLandingPage create: each one
    /// builds its item from the page's own template (video, image, link, shortcut pill).
    /// </summary>
    public partial class InLandingPage
    {
        public InLandingPage()
        {
            InitializeComponent();
        }

        private sealed partial class HeadersTemplate
        {
            internal sealed partial class VideoItemTemplate
            {
                internal object LoadDataTemplate() => root.CreateVideoTemplate().CreateContent();
            }
        }

        private sealed partial class PillsTemplate
        {
            internal object[] parentValues;
            internal InLandingPage root;
        }

        private sealed partial class FootersTemplate
        {
            internal object[] parentValues;
            internal InLandingPage root;

            internal sealed partial class VideoTemplateLoader
            {
                internal object LoadDataTemplate() => root.CreateVideoTemplate().CreateContent();
            }

            internal sealed class ImageTemplateLoader
            {
                internal object[] parentValues;
                internal InLandingPage root;

                internal object LoadDataTemplate() => root.CreateImageTemplate().CreateContent();
            }

            internal sealed class LinkTemplateLoader
            {
                internal object[] parentValues;
                internal InLandingPage root;

                internal object LoadDataTemplate() => root.CreateLinkItemTemplate().CreateContent();
            }
        }

        /// <summary>
        /// Image of a header.
        /// </summary>
        private sealed class HeaderImageTemplateLoader
        {
            internal object[] parentValues;
            internal InLandingPage root;

            internal object LoadDataTemplate() => root.CreateImageTemplate().CreateContent();
        }

        /// <summary>
        /// Link of a header.
        /// </summary>
        private sealed class HeaderLinkTemplateLoader
        {
            internal object[] parentValues;
            internal InLandingPage root;

            internal object LoadDataTemplate() => root.CreateLinkItemTemplate().CreateContent();
        }

        /// <summary>
        /// Shortcut of a pill.
        /// </summary>
        private sealed class ShortcutPillTemplateLoader
        {
            internal object[] parentValues;
            internal InLandingPage root;

            internal object LoadDataTemplate() => root.CreateShortcutPillTemplate().CreateContent();
        }
    }
}
