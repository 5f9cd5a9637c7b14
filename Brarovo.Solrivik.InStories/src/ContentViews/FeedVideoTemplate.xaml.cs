/*
 * Handles taps on a feed video cell: a single tap goes to the base feed handler and stops the
 * active video if that handler reports a refresh, while a double tap passes the nearby heart grid
 * to the base double-tap handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedVideoTemplate : FeedBaseTemplate
    {
        private bool Muted = true;

        public FeedVideoTemplate()
        {
            InitializeComponent();

            // This comes after InitializeComponent because videoGrid only exists once the XAML has
            // loaded.
            videoGrid.OnSingleClickEvent += OnSingleClick;
            videoGrid.OnDoubleClickEvent += OnDoubleVideoClick;
        }

        async void OnSingleClick(object sender, EventArgs e)
        {
            var isRefreshing = await OnFeedSingleTap();

            if (isRefreshing)
            {
                //Se paran los videos
                FeedVideoGrid.ActiveVideo?.StopVideo();
            }           
        }

        void OnDoubleVideoClick(object sender, EventArgs e)
        {
            // The heart grid is looked up by name from the sender's parent, so the sender must be
            // a View whose parent can resolve that name.
            var grid = (sender as View).Parent.FindByName<Grid>("GridLikeHeartVideo");
            OnFeedDoubleTap(grid);
        }
    }
}
