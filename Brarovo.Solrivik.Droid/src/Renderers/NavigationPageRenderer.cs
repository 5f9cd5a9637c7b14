/*
 * Wraps the AppCompat navigation page renderer so that the toolbar title gets a font loaded from
 * the app's assets and every push and pop runs without animation. When a Toolbar is added as a
 * child view, its ChildViewAdded event is watched until a title text view appears, and the font is
 * applied to that view.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using Graphics = Android.Graphics;

namespace Brarovo.Solrivik.Droid.Renderers {
    public class NavigationPageRenderer : global::Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer {

        private Toolbar toolbar;

        public NavigationPageRenderer(Context context) : base(context) {
            
        }

        public override void OnViewAdded(global::Android.Views.View child) {
            base.OnViewAdded(child);
            // Only the exact AppCompat Toolbar type matches here, because GetType is compared for
            // equality; a subclass of Toolbar would not be hooked.
            if (child.GetType() == typeof(AndroidX.AppCompat.Widget.Toolbar)) {
                this.toolbar = (Toolbar) child;
                this.toolbar.ChildViewAdded += Toolbar_ChildViewAdded;
            }
        }

        private void Toolbar_ChildViewAdded(object sender, ViewGroup.ChildViewAddedEventArgs e) {
            // The title is recognised only as an exact AppCompatTextView type; other child views
            // added to the toolbar are ignored.
            if (e.Child.GetType() == typeof(AndroidX.AppCompat.Widget.AppCompatTextView)) {
                var title = (AppCompatTextView) e.Child;
                var font = Graphics.Typeface.CreateFromAsset(Context.Assets, "NotoSans-Regular.ttf");
                title.Typeface = font;
                // Unsubscribing after the first match means only the first AppCompatTextView added
                // to the toolbar receives the font; any text view added later keeps its default
                // typeface.
                toolbar.ChildViewAdded -= Toolbar_ChildViewAdded;
            }

        }
        
        /// <summary>
        /// The animated argument is ignored and false is always passed to the base, so pushes never
        /// animate; the two pop overrides below follow the same rule.
        /// </summary>
        protected override Task<bool> OnPushAsync(Page view, bool animated) {
            return base.OnPushAsync(view, false);
        }

        protected override Task<bool> OnPopToRootAsync(Page page, bool animated) {
            return base.OnPopToRootAsync(page, false);
        }

        protected override Task<bool> OnPopViewAsync(Page page, bool animated) {
            return base.OnPopViewAsync(page, false);
        }
    }
}
