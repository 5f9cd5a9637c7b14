/*
 * Holds the message text, the two button captions and the image string for a popup, handing each
 * new value to the base class's SetProperty along with its matching name constant. Two events let
 * the owner react when OnPopupClose or OnPopupAction is called.
 */
using System;
namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCPopupViewModel : BCBaseViewModel
    {
        /// <summary>
        /// No initializer, so TextInfo starts as null, while the other three strings start empty.
        /// </summary>
        private string textInfo;
        public const string TextInfoPropertyName = "TextInfo";
        public string TextInfo { get { return this.textInfo; } set { base.SetProperty<string>(ref this.textInfo, value, BCPopupViewModel.TextInfoPropertyName); } }
        public const string ActionBtnTextPropertyName = "ActionBtnText";
        private string actionBtnText = "";
        public string ActionBtnText { get { return this.actionBtnText; } set { base.SetProperty<string>(ref this.actionBtnText, value, BCPopupViewModel.ActionBtnTextPropertyName); } }
        public const string CancelBtnTextPropertyName = "CancelBtnText";
        private string cancelBtnText = "";
        public string CancelBtnText { get { return this.cancelBtnText; } set { base.SetProperty<string>(ref this.cancelBtnText, value, BCPopupViewModel.CancelBtnTextPropertyName); } }
        public const string ImagePropertyName = "Image";
        private string image = "";
        public string Image { get { return this.image; } set { base.SetProperty<string>(ref this.image,value, BCPopupViewModel.ImagePropertyName); } }
        public event EventHandler PopupClose;
        public virtual void OnPopupClose()
        {
            // Reading the delegate into a local first means a handler removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler popupClose = this.PopupClose;
            // With no subscribers this does nothing.
            if (popupClose == null)
                return;
            popupClose((object)this, new EventArgs());
        }
        public event EventHandler PopupAction;
        public virtual void OnPopupAction()
        {
            // Same local-copy pattern as OnPopupClose.
            EventHandler popupAction = this.PopupAction;
            if (popupAction == null)
                return;
            popupAction((object)this, new EventArgs());
        }
    }
}
