/*
 * Shows the app's popups. Each method builds a new TablonPopupPage, binds it to a
 * TablonPopupViewModel filled from its arguments, and pushes it onto the given navigation through
 * the Rg.Plugins.Popup extension. ShowMessage and ShowErrorFromResponse make information popups,
 * and the second takes its text from a backend error response. ShowDialog makes a two-button
 * dialog whose button events go to the caller's handlers. Every method returns true once the push
 * has completed, not when the user closes the popup.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.ViewModels;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Tablon.Utils
{
    public class PopupUtils
    {
        public static async Task<bool> ShowMessage(INavigation Navigation, string title, string message, TypePopupEnum type)
        {
            var popupPage = new TablonPopupPage();
            popupPage.BindingContext = new TablonPopupViewModel
            {
                IsDialog = false,
                TitleInfo = title,
                TextInfo = message,
                Type = type
            };

            await Navigation.PushPopupAsync(popupPage);
            return true;
        }

        public static async Task<bool> ShowErrorFromResponse(INavigation Navigation, ResponseTablonError response)
        {
            var popupPage = new TablonPopupPage();
            // A null Code gives the connection-error title; otherwise the title is the general
            // error text with the code in parentheses, e.g. code 500 adds "(500)". A null Message
            // falls back to the connection-error description.
            popupPage.BindingContext = new TablonPopupViewModel
            {
                IsDialog = false,
                TitleInfo = response.Code == null ? TextResources.popup_title_error_backend_connection : TextResources.popup_title_error + "("+response.Code+")", 
                TextInfo = response.Message == null ? TextResources.popup_description_error_backend_connection: response.Message,
                Type = TypePopupEnum.ERROR
            };

            await Navigation.PushPopupAsync(popupPage); 
            return true;
        }

        public static async Task<bool> ShowDialog(INavigation Navigation, string title, string message, string actionBtnText, string cancelBtnText, EventHandler OnAction, EventHandler OnCancel, TypePopupEnum type)
        {
            var popupPage = new TablonPopupPage();
            popupPage.BindingContext = new TablonPopupViewModel
            {
                IsDialog = true,
                TitleInfo = title,
                TextInfo = message,
                ActionBtnText = actionBtnText,
                CancelBtnText = cancelBtnText,
                Type = type
            };

            ((TablonPopupViewModel)popupPage.BindingContext).PopupClose += OnCancel;
            ((TablonPopupViewModel)popupPage.BindingContext).PopupAction += OnAction;

            // The handlers are attached before the push, so they are in place when the popup
            // appears: OnCancel is hooked to PopupClose and OnAction to PopupAction.
            await Navigation.PushPopupAsync(popupPage);
            return true;

        }

    }
}
