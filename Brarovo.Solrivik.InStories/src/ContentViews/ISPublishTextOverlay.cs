using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// A row shown over the publication being written (a mention suggestion).
    /// </summary>
    public class ISPublishTextOverlay : ContentView
    {
    }
}
