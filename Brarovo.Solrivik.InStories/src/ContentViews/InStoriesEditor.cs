using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// The InStories text editor (report reasons, captions).
    /// </summary>
    public class InStoriesEditor : InStoriesPlaceholderEditor
    {
        public InStoriesEditor()
        {
            AutoSize = EditorAutoSizeOption.TextChanges;
        }

        /// <summary>
        /// Android does not wrap a text set before the editor had its size: the editor is
        /// measured again.
        /// </summary>
        public void FixAndroidTextWrapping()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                InvalidateMeasure();
            }
        }
    }
}
