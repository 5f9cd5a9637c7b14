/*
 * Clears the list's selection after each tap when DeselectItemWhenTapped is on. The handler is
 * subscribed when the view gains a parent and unsubscribed when it loses one, and the finalizer
 * removes it too.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetListView : CustomListView
    {
        ~InetListView()
        {
            this.ItemTapped -= Handle_ItemTapped;
        }

        public bool DeselectItemWhenTapped { get; set; }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // The flag is checked only here and in the handler, so setting it true after the view
            // has its parent does nothing until the parent changes again.
            if (DeselectItemWhenTapped)
            {
                if (Parent == null)
                {
                    this.ItemTapped -= Handle_ItemTapped;
                }

                else
                {
                    this.ItemTapped += Handle_ItemTapped;
                }
            }
        }

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (DeselectItemWhenTapped)
            {
                base.SelectedItem = null;
            }
        }
    }
}
