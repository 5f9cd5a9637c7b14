using System;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// State of the INET popup (InetPopupPage): a message with one close button, or a dialog with
    /// an action button (and a second one) and a cancel button. The page raises the events when a
    /// button closes it.
    /// </summary>
    public class InetPopupViewModel : BaseViewModel
    {
        string titleInfo;
        string textInfo;
        string image;
        string icon;
        string closeText = TextResources.accept;
        string actionBtnText;
        string secondActionBtnText;
        string cancelBtnText;

        public InetPopupViewModel() : base(null)
        {
        }

        /// <summary>
        /// The action button closed the popup.
        /// </summary>
        public event EventHandler PopupAction;

        /// <summary>
        /// The second action button closed the popup.
        /// </summary>
        public event EventHandler PopupSecondAction;

        /// <summary>
        /// The close or cancel button (or the back key) closed the popup.
        /// </summary>
        public event EventHandler PopupClose;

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

        public string Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }

        public string Icon
        {
            get => icon;
            set => SetProperty(ref icon, value);
        }

        public string CloseText
        {
            get => closeText;
            set => SetProperty(ref closeText, value);
        }

        public string ActionBtnText
        {
            get => actionBtnText;
            set
            {
                SetProperty(ref actionBtnText, value);
                OnPropertyChanged(nameof(IsDialog));
                OnPropertyChanged(nameof(NotDialog));
            }
        }

        public string SecondActionBtnText
        {
            get => secondActionBtnText;
            set
            {
                SetProperty(ref secondActionBtnText, value);
                OnPropertyChanged(nameof(IsDialog));
                OnPropertyChanged(nameof(IsThreeButtonsDialog));
            }
        }

        public string CancelBtnText
        {
            get => cancelBtnText;
            set => SetProperty(ref cancelBtnText, value);
        }

        /// <summary>
        /// Two buttons: action and cancel.
        /// </summary>
        public bool IsDialog => !string.IsNullOrEmpty(ActionBtnText) && string.IsNullOrEmpty(SecondActionBtnText);

        /// <summary>
        /// Three buttons: action, second action and cancel.
        /// </summary>
        public bool IsThreeButtonsDialog => !string.IsNullOrEmpty(ActionBtnText) && !string.IsNullOrEmpty(SecondActionBtnText);

        /// <summary>
        /// A message: only the close button.
        /// </summary>
        public bool NotDialog => string.IsNullOrEmpty(ActionBtnText);

        /// <summary>
        /// Closing goes back to the INET home instead of raising PopupClose.
        /// </summary>
        public bool ReturnToRootPage { get; set; }

        /// <summary>
        /// The image of the popup's kind.
        /// </summary>
        public void SetType(TypePopupEnum typePopup)
        {
            switch (typePopup)
            {
                case TypePopupEnum.ERROR:
                    Image = "ic_popup_error.png";
                    break;
                case TypePopupEnum.WARNING:
                    Image = "ic_popup_warning.png";
                    break;
                default:
                    Image = "ic_popup_info.png";
                    break;
            }
        }

        public void OnPopupAction()
        {
            PopupAction?.Invoke(this, EventArgs.Empty);
        }

        public void OnPopupSecondAction()
        {
            PopupSecondAction?.Invoke(this, EventArgs.Empty);
        }

        public void OnPopupClose()
        {
            PopupClose?.Invoke(this, EventArgs.Empty);
        }
    }
}
