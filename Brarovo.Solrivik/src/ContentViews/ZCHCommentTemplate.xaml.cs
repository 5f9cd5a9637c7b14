/*
 * A grid that displays one comment's like count and like icon, with its text pieces supplied by
 * the XAML-generated LikesCounter and LikeImage elements. Whenever the binding context changes,
 * the label is rebuilt if the context is a ZCHCommentItem with a non-empty Message. The
 * LikeComment handler sets the icon from the item's ILike flag, then rebuilds the label the same
 * way.
 */
namespace Brarovo.Solrivik.ContentViews {
    
    
    public partial class ZCHCommentTemplate : Xamarin.Forms.Grid {
        
        public object ParentBindingContext {
            get {
                return this.GetValue(ZCHCommentTemplate.ParentBindingContextProperty);
            }
            set {
                this.SetValue(ZCHCommentTemplate.ParentBindingContextProperty, value);
            }
        }
        
        /// <summary>
        /// Defaults to null and binds one-way.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty ParentBindingContextProperty = Xamarin.Forms.BindableProperty.Create("ParentBindingContext", typeof(object), typeof(ZCHCommentTemplate), default(object), Xamarin.Forms.BindingMode.OneWay);
        
        public ZCHCommentTemplate() {
            this.InitializeComponent();
        }
        
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            // Contexts of another type, or with an empty Message, leave LikesCounter's text as it
            // was.
            if (((this.BindingContext is Model.ZCHCommentItem) 
                        && !string.IsNullOrEmpty(((Model.ZCHCommentItem)(this.BindingContext)).Message))) {
                this.SetLikes();
            }
        }
        
        private void SetLikes() {
            Model.ZCHCommentItem comment = ((Model.ZCHCommentItem)(this.BindingContext));
            int likesCounter;
            likesCounter = comment.CountLikes;
            string formatCount;
            formatCount = Brarovo.Solrivik.Comun.Utils.Extensions.LongExtensions.ToShortFormatLong(likesCounter);
            // Only exactly 1 takes the singular suffix, so 0 and 2 both use the plural one.
            if ((likesCounter == 1)) {
                this.LikesCounter.Text = (formatCount + Comun.Localization.TextResources.zaradearteam_like);
            }
            else {
                this.LikesCounter.Text = (formatCount + Comun.Localization.TextResources.zaradearteam_likes);
            }
        }
        
        /// <summary>
        /// Reads ILike and CountLikes as already set on the item; this handler changes neither.
        /// </summary>
        private void LikeComment(object sender, global::System.EventArgs e) {
            if ((((Model.ZCHCommentItem)(this.BindingContext)).ILike == true)) {
                this.LikeImage.Source = "ic_like_red.png";
            }
            else {
                this.LikeImage.Source = "ic_likeZDT.png";
            }
            this.SetLikes();
        }
    }
}
