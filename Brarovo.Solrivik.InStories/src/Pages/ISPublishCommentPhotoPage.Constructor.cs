/*
 * Builds the page from its markup, then moves the text comment view again each time the page's
 * size changes.
 */
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISPublishCommentPhotoPage : ISPublishCommentPhotoPageXaml
    {
        public ISPublishCommentPhotoPage ()
        {
            // Must run first, since it loads the markup that creates the views the size handler
            // moves.
            InitializeComponent();
        }

        void Handle_SizeChanged(object sender, System.EventArgs e)
        {
            RefreshTextCommentViewLocation();
        }
    }
}
