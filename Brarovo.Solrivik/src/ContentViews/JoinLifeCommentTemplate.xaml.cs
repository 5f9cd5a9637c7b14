/*
 * Code-behind of a comment row bound to a JoinLifeCommentItem. Whenever the row gets a comment
 * with text, it writes the like count plus a singular or plural suffix into LikesCounter. The like
 * tap handler swaps the heart icon according to ILike and then recounts.
 */
namespace Brarovo.Solrivik.ContentViews {
    
    
    public partial class JoinLifeCommentTemplate : Xamarin.Forms.Grid {
        
        public object ParentBindingContext {
            get {
                return this.GetValue(JoinLifeCommentTemplate.ParentBindingContextProperty);
            }
            set {
                this.SetValue(JoinLifeCommentTemplate.ParentBindingContextProperty, value);
            }
        }
        
        /// <summary>
        /// One-way with a null default; JoinLifeCommentsTemplateSelector fills it with the list's
        /// binding context.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty ParentBindingContextProperty = Xamarin.Forms.BindableProperty.Create("ParentBindingContext", typeof(object), typeof(JoinLifeCommentTemplate), default(object), Xamarin.Forms.BindingMode.OneWay);
        
        public JoinLifeCommentTemplate() {
            this.InitializeComponent();
        }
        
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            // Rows whose context is not a comment item, or whose Message is null or empty, leave
            // LikesCounter untouched.
            if (((this.BindingContext is Model.JoinLifeCommentItem) 
                        && !string.IsNullOrEmpty(((Model.JoinLifeCommentItem)(this.BindingContext)).Message))) {
                this.SetLikes();
            }
        }
        
        private void SetLikes() {
            Model.JoinLifeCommentItem comment = ((Model.JoinLifeCommentItem)(this.BindingContext));
            int likesCounter;
            likesCounter = comment.CountLikes;
            string formatCount;
            formatCount = Brarovo.Solrivik.Comun.Utils.Extensions.LongExtensions.ToShortFormatLong(likesCounter);
            // Only a count of exactly one takes the singular suffix; zero and two both use the
            // plural.
            if ((likesCounter == 1)) {
                this.LikesCounter.Text = (formatCount + Comun.Localization.TextResources.zaradearteam_like);
            }
            else {
                this.LikesCounter.Text = (formatCount + Comun.Localization.TextResources.zaradearteam_likes);
            }
        }
        
        /// <summary>
        /// Tapped handler for the like area, run with the like command. Expects the context to be a
        /// JoinLifeCommentItem.
        /// </summary>
        private void LikeComment(object sender, global::System.EventArgs e) {
            // Any ILike value other than true shows the ZDT icon. The counter is then rebuilt from
            // CountLikes.
            if ((((Model.JoinLifeCommentItem)(this.BindingContext)).ILike == true)) {
                this.LikeImage.Source = "ic_like_red.png";
            }
            else {
                this.LikeImage.Source = "ic_likeZDT.png";
            }
            this.SetLikes();
        }
    }
}
