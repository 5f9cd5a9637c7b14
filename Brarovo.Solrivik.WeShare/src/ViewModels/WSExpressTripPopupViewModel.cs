/*
 * Backs a popup for a single ShareCarItem and broadcasts the tapped item through MessagingCenter
 * under the message "trip_selected", with this view model as sender. The item constructor chains
 * to the parameterless one, so CheckBoxCommand exists however the view model is built.
 */
using Brarovo.Solrivik.WeShare.Model;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSExpressTripPopupViewModel : WSBaseViewModel
    {
        #region Commands

        public ICommand CheckBoxCommand { get; }
        #endregion

        #region Private fields

        ShareCarItem selectedItem;
        public ShareCarItem SelectedItem
        {
            get { return selectedItem; }
            set { SetProperty(ref selectedItem, value); }
        }

        #endregion Private fields

        #region Constructors
                
        public WSExpressTripPopupViewModel()
        {
            CheckBoxCommand = new Command<ShareCarItem>(CheckBoxTapCommandHandler);
        }

        public WSExpressTripPopupViewModel(ShareCarItem item) : this()
        {
            SelectedItem = item;
        }
        #endregion Constructors

        #region Handlers
        private void CheckBoxTapCommandHandler(ShareCarItem item)
        {
            // Only subscribers registered for "trip_selected" with sender type
            // WSExpressTripPopupViewModel and a ShareCarItem argument receive this message.
            MessagingCenter.Send(this, "trip_selected", item);
        }

        #endregion
    }
}
