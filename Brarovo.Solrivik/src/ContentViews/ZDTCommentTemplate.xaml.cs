/*
 * Code-behind of a ZDT comment row. When its context is a ZDTCommentItem with a message, it fills
 * LikesCounter with the short-formatted CountLikes and a like or likes suffix. Its like tap
 * handler picks the red or ZDT heart from ILike and refreshes the counter.
 */
namespace Brarovo.Solrivik.ContentViews {
    
    
    public partial class ZDTCommentTemplate : Xamarin.Forms.Grid {
        
        public object ParentBindingContext {
            get {
                return this.GetValue(ZDTCommentTemplate.ParentBindingContextProperty);
            }
            set {
                this.SetValue(ZDTCommentTemplate.ParentBindingContextProperty, value);
            }
        }
        
        /// <summary>
        /// Filled by ZDTCommentsTemplateSelector with the list's binding context; one-way, null by
        /// default.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty ParentBindingContextProperty = Xamarin.Forms.BindableProperty.Create("ParentBindingContext", typeof(object), typeof(ZDTCommentTemplate), default(object), Xamarin.Forms.BindingMode.OneWay);
        
        public ZDTCommentTemplate() {
            this.InitializeComponent();
        }
        
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            // A null context, another item type or an empty Message skips the counter.
            if (((this.BindingContext is Model.ZDTCommentItem) 
                        && !string.IsNullOrEmpty(((Model.ZDTCommentItem)(this.BindingContext)).Message))) {
                this.SetLikes();
            }
        }
        
        private void SetLikes() {
            Model.ZDTCommentItem comment = ((Model.ZDTCommentItem)(this.BindingContext));
            int likesCounter;
            likesCounter = comment.CountLikes;
            string formatCount;
            // The int count is widened to long for the shared formatter.
            formatCount = Brarovo.Solrivik.Comun.Utils.Extensions.LongExtensions.ToShortFormatLong(likesCounter);
            // A count of 1 reads as singular; 0, 2 or more take the plural text.
            if ((likesCounter == 1)) {
                this.LikesCounter.Text = (formatCount + Comun.Localization.TextResources.zaradearteam_like);
            }
            else {
                this.LikesCounter.Text = (formatCount + Comun.Localization.TextResources.zaradearteam_likes);
            }
        }
        
        /// <summary>
        /// Tapped handler for the like area, run with the like command. Expects the context to be a
        /// ZDTCommentItem.
        /// </summary>
        private void LikeComment(object sender, global::System.EventArgs e) {
            // The icon follows ILike as it stands when the tap is handled, and SetLikes then
            // rereads CountLikes.
            if ((((Model.ZDTCommentItem)(this.BindingContext)).ILike == true)) {
                this.LikeImage.Source = "ic_like_red.png";
            }
            else {
                this.LikeImage.Source = "ic_likeZDT.png";
            }
            this.SetLikes();
        }
    }
}
