/*
 * Holds the icon, texts, button labels and line limit of a popup for binding, and raises the
 * popup's action and close as events for the code that opened it.
 */
using System;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Texts of the generic InStories popup. A dialog shows cancel and action buttons, a message
    /// only a close button.
    /// </summary>
    public class ISPopupViewModel : ISBaseViewModel
    {
        /// <summary>
        /// These defaults stay in effect until the caller sets other values.
        /// </summary>
        private string image = "ic_warning.png";
        private string titleInfo;
        private string textInfo;
        private string actionBtnText;
        private string cancelBtnText;
        /// <summary>
        /// False by default, so a popup shows as a message with only a close button unless the
        /// caller sets it.
        /// </summary>
        private bool isDialog;
        private int maxLines = 2;

        public string Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }

        public string TitleInfo
        {
            get => titleInfo;
            set => SetProperty(ref titleInfo, value);
        }

        public string TextInfo
        {
            get => textInfo;
            set => SetProperty(ref textInfo, value);
        }

        public string ActionBtnText
        {
            get => actionBtnText;
            set => SetProperty(ref actionBtnText, value);
        }

        public string CancelBtnText
        {
            get => cancelBtnText;
            set => SetProperty(ref cancelBtnText, value);
        }

        public bool IsDialog
        {
            get => isDialog;
            set => SetProperty(ref isDialog, value);
        }

        public int MaxLines
        {
            get => maxLines;
            set => SetProperty(ref maxLines, value);
        }

        public event EventHandler PopupAction;

        public event EventHandler PopupClose;

        public void OnPopupAction()
        {
            // When nobody subscribes, pressing the button does nothing.
            PopupAction?.Invoke(this, EventArgs.Empty);
        }

        public void OnPopupClose()
        {
            PopupClose?.Invoke(this, EventArgs.Empty);
        }
    }
}
