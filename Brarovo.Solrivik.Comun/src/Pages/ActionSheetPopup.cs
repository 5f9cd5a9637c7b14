/*
 * Shows a Xamarin.Forms action sheet as a popup page, filling a title, an option list and
 * destruction and cancel labels from the ActionSheetArguments it is given. On appearing it sets
 * those values, then collapses grid rows whose parts have no text and sizes the option row to the
 * item count. Tapping an option, destruction or cancel, or pressing back, pops the popup and
 * reports the chosen text (null for back) through SetResult. A background click reports null and
 * leaves closing to the base class.
 */
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.CompilerServices;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Comun.Pages
{
    public partial class ActionSheetPopup : PopupPage
    {
        /// <summary>
        /// Supplies the texts and also receives the result, since every closing path calls
        /// SetResult on it.
        /// </summary>
        private readonly Xamarin.Forms.Internals.ActionSheetArguments actionSheetArguments;

        public ActionSheetPopup(Xamarin.Forms.Internals.ActionSheetArguments actionSheetArguments) : base()
        {
            this.InitializeComponent();
            this.actionSheetArguments = actionSheetArguments;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            this.SetControlsValues();
            // Heights are set after the values because they are worked out from the label texts
            // and the item source.
            this.SetControlsHeight();
        }

        protected override bool OnBackButtonPressed()
        {
            CloseWithResult(null);
            // Returning true marks the back press as handled, so the popup closes only through
            // CloseWithResult.
            return true;
        }

        private void CloseWithResult(string result)
        {
            this.Navigation.PopPopupAsync(false);
            this.actionSheetArguments.SetResult(result);
        }

        protected override bool OnBackgroundClicked()
        {
            this.actionSheetArguments.SetResult(null);

            return base.OnBackgroundClicked();
        }

        private void SetControlsValues()
        {
            this.TitleLabel.Text = this.actionSheetArguments.Title;
            this.DestructionLabel.Text = this.actionSheetArguments.Destruction?.ToUpperCase();
            this.CancelLabel.Text = this.actionSheetArguments.Cancel?.ToUpperCase();

            this.OptionsListView.ItemsSource = this.actionSheetArguments.Buttons;
        }

        private void SetControlsHeight()
        {
            if (string.IsNullOrEmpty(this.TitleLabel.Text))
            {
                this.MainGrid.RowDefinitions[0] = new RowDefinition { Height = 0 };
                this.TitleGrid.HeightRequest = 0;
            }
            // Row 2 is collapsed only when both texts are empty; when both are present, the
            // destruction label gets a right margin of 20.
            if (string.IsNullOrEmpty(this.DestructionLabel.Text) && string.IsNullOrEmpty(this.CancelLabel.Text))
            {
                this.MainGrid.RowDefinitions[2] = new RowDefinition { Height = 0 };
            }
            else if (!string.IsNullOrEmpty(this.DestructionLabel.Text) && !string.IsNullOrEmpty(this.CancelLabel.Text))
            {
                this.DestructionLabel.Margin = new Thickness(0, 0, 20, 0);
            }

            var sizeOptions = 0;
            if (this.OptionsListView.ItemsSource != null)
            {
                // With 3 buttons and a RowHeight of 40, the row height is 3 × 45 = 135.
                sizeOptions = this.OptionsListView.ItemsSource.Cast<string>().Count() * (this.OptionsListView.RowHeight + 5);
            }
            this.MainGrid.RowDefinitions[1] = new RowDefinition { Height = sizeOptions };
        }

        private void HandleDestructionTapped(object sender, EventArgs e)
        {
            this.CloseWithResult(this.actionSheetArguments.Destruction);
        }
        private void HandleCancelTapped(object sender, EventArgs e)
        {
            this.CloseWithResult(this.actionSheetArguments.Cancel);
        }

        private void HandleOptionSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null event or a null selected item reports a null result.
            this.CloseWithResult(e?.SelectedItem?.ToString());
        }
    }
}
