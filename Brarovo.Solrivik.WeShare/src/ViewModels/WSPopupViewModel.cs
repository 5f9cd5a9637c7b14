/*
 * Holds the texts, button labels, popup type and flags that a popup binds to, with each setter
 * raising a change notification under its matching name constant. The Image shown is worked out
 * from Type on every read, not from its own field. Whoever shows the popup subscribes to
 * PopupClose and PopupAction, and calling OnPopupClose or OnPopupAction raises them with empty
 * arguments.
 */
using System;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    /// <summary>
    /// Generic message or dialog popup; the close and action events let the caller react to the
    /// buttons.
    /// </summary>
    public class WSPopupViewModel : WSBaseViewModel
    {
        #region Private fields

        bool isDialog;
        /// <summary>
        /// Property names are passed explicitly to SetProperty and exposed as constants for
        /// bindings and listeners.
        /// </summary>
        public const string IsDialogPropertyName = "IsDialog";

        /// <summary>
        /// Both button texts start as empty strings, so a binding shows a blank label before they
        /// are set, while titleInfo and textInfo start as null.
        /// </summary>
        string actionBtnText = string.Empty;
        public const string ActionBtnTextPropertyName = "ActionBtnText";

        string cancelBtnText = string.Empty;
        public const string CancelBtnTextPropertyName = "CancelBtnText";

        string titleInfo;
        public const string TitleInfoPropertyName = "TitleInfo";

        string textInfo;
        public const string TextInfoPropertyName = "TextInfo";

        TypePopupEnum type;
        public const string TypePropertyName = "Type";

        string image;
        public const string ImagePropertyName = "Image";

        bool returnToRootPage;
        public const string ReturnToRootPagePropertyName = "ReturnToRootPage";
        #endregion Private fields

        #region Public properties

        public bool IsDialog
        {
            get { return isDialog; }
            set { SetProperty(ref isDialog, value, IsDialogPropertyName); }
        }

        public string ActionBtnText
        {
            get { return actionBtnText; }
            set { SetProperty(ref actionBtnText, value, ActionBtnTextPropertyName); }
        }

        public string CancelBtnText
        {
            get { return cancelBtnText; }
            set { SetProperty(ref cancelBtnText, value, CancelBtnTextPropertyName); }
        }

        public string TitleInfo
        {
            get { return titleInfo; }
            set { SetProperty(ref titleInfo, value, TitleInfoPropertyName); }
        }

        public string TextInfo
        {
            get { return textInfo; }
            set { SetProperty(ref textInfo, value, TextInfoPropertyName); }
        }

        /// <summary>
        /// Setting Type raises a notification only for Type. A binding on Image re-reads the
        /// derived icon only after Image is also set to some value, whose setter raises the Image
        /// notification.
        /// </summary>
        public TypePopupEnum Type
        {
            get { return type; }
            set { SetProperty(ref type, value, TypePropertyName); }
        }

        /// <summary>
        /// The getter ignores the stored value and always derives the image from Type, so setting
        /// Image only raises a change notification.
        /// </summary>
        public string Image
        {
            get { return GetImageFromType(); }
            set { SetProperty(ref image, value, ImagePropertyName); }
        }

        public bool ReturnToRootPage
        {
            get { return returnToRootPage; }
            set { SetProperty(ref returnToRootPage, value, ReturnToRootPagePropertyName); }
        }

        #endregion Public properties

        #region Events

        public event EventHandler PopupClose;
        /// <summary>
        /// The null check stops the raise from throwing when no handler is attached. The method is
        /// virtual, so a subclass can change or extend how closing is signalled.
        /// </summary>
        public virtual void OnPopupClose()
        {
            if (PopupClose != null)
            {
                PopupClose(this, EventArgs.Empty);
            }
        }

        public event EventHandler PopupAction;
        /// <summary>
        /// Follows the same pattern as OnPopupClose. Raising with no subscribers does nothing.
        /// </summary>
        public virtual void OnPopupAction()
        {
            if (PopupAction != null)
            {
                PopupAction(this, EventArgs.Empty);
            }
        }
        #endregion Events


        /// <summary>
        /// WARNING and ERROR share the warning icon; INFO and any other value show the logo.
        /// </summary>
        public string GetImageFromType()
        {
            // Starting from the logo makes it the result for any Type value that no case below
            // matches, for example a number cast to TypePopupEnum that is not a defined member.
            var image = "weshareLogoSmall.png";

            switch (Type)
            {
                case TypePopupEnum.WARNING:
                    image = "ic_warning.png";
                    break;
                case TypePopupEnum.INFO:
                    image = "weshareLogoSmall.png";
                    break;
                case TypePopupEnum.ERROR:
                    image = "ic_warning.png";
                    break;
            }
            return image;
        }
    }
}
