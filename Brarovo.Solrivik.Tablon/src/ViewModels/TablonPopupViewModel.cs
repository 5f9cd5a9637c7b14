/*
 * View model behind the board's message and dialog popups. Each property setter raises a change
 * under the matching name constant, Type also raises one for Image, and Image is worked out from
 * Type on every read. OnPopupClose and OnPopupAction raise the close and action events for whoever
 * opened the popup.
 */
using System;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    /// <summary>
    /// Message or dialog popup of the board; the close and action events let the caller react to
    /// the buttons.
    /// </summary>
    public class TablonPopupViewModel : TBBaseViewModel
    {
        #region Private fields

        /// <summary>
        /// Each constant is the name sent in change notifications and matches its property's name.
        /// </summary>
        bool isDialog;
        public const string IsDialogPropertyName = "IsDialog";

        /// <summary>
        /// The button texts start empty rather than null.
        /// </summary>
        string actionBtnText = string.Empty;
        public const string ActionBtnTextPropertyName = "ActionBtnText";

        string cancelBtnText = string.Empty;
        public const string CancelBtnTextPropertyName = "CancelBtnText";

        string titleInfo;
        public const string TitleInfoPropertyName = "TitleInfo";

        string textInfo;
        public const string TextInfoPropertyName = "TextInfo";

        /// <summary>
        /// Holds the enum's zero value until set.
        /// </summary>
        TypePopupEnum type;
        public const string TypePropertyName = "Type";

        public const string ImagePropertyName = "Image";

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
        /// Setting the type also refreshes Image, which is derived from it.
        /// </summary>
        public TypePopupEnum Type
        {
            get { return type; }
            set
            {
                SetProperty(ref type, value, TypePropertyName);
                // Image has no field or setter of its own, so this is the only change notice it
                // gets; without it a bound image would keep the old icon.
                OnPropertyChanged(ImagePropertyName);
            }
        }

        public string Image
        {
            // Computed on each read, so it always matches the current Type.
            get { return GetImageFromType(); }
        }

        #endregion Public properties

        #region Events

        public event EventHandler PopupClose;
        /// <summary>
        /// Virtual so derived models can extend it; with no subscribers nothing happens.
        /// </summary>
        public virtual void OnPopupClose()
        {
            PopupClose?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler PopupAction;
        public virtual void OnPopupAction()
        {
            PopupAction?.Invoke(this, EventArgs.Empty);
        }

        #endregion Events

        /// <summary>
        /// Warnings and errors show the warning icon; information shows the info icon.
        /// </summary>
        public string GetImageFromType()
        {
            // Only INFO gets the info icon; every other value falls to the default branch.
            switch (Type)
            {
                case TypePopupEnum.INFO:
                    return "ic_info_sign.png";
                default:
                    return "ic_warning.png";
            }
        }
    }
}
