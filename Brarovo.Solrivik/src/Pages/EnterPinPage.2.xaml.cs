/*
 * Handles touches on the PIN screen. Gestures on the Pin grid, the delete image and the
 * close-session layout are attached on appearing and detached on disappearing, and touches reach
 * the view model through ManageClickInPin. One error flag makes the next input empty the PIN
 * instead. Back navigation cancels the flow.
 */
using System;
using System.Linq;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Extensions;

namespace Brarovo.Solrivik.Pages
{
    [XamlFilePath("Pages/Login/Pin/EnterPinPage.xaml")]
    public partial class EnterPinPage : EnterPinPageXaml
    {
        #region Fields

        /// <summary>
        /// Minimum PIN length for delete to remove a character; below it the image only pulses.
        /// </summary>
        private const int MAX_DEL_LENGTH = 1;
        /// <summary>
        /// While true, the next input empties the PIN and resets this flag.
        /// </summary>
        private bool _pinErrors = false;

        #endregion

        #region Constructor

        public EnterPinPage()
        {
            InitializeComponent();
            PinInstructions.OnTextMotionFinished = () => PrepareCharactersTransition();

            this.NavigationBar.BackHandler = () => this.ViewModel.CancelFlow();

        }

        #endregion

        #region Methods Override

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // These are removed again in OnDisappearing, so handlers don't stack when the page
            // appears again.
            this.Pin.AddGestureToLabel(ManagePinEntries);
            this.DeleteImage.AddGestureToImage(GestirColorChange, ManageDelete);
            this.CloseSession.AddGestureToStackLayout(() => this.ViewModel.Logout());
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.Pin.RemoveGestureToLabel(ManagePinEntries);
            this.DeleteImage.RemoveGestureToImage();
            this.CloseSession.RemoveGestureToStackLayout();
        }

        protected override bool OnBackButtonPressed()
        {
            // The view model cancels the flow before default back handling runs.
            this.ViewModel.CancelFlow();
            return base.OnBackButtonPressed();
        }

        #endregion

        #region Methods

        private void PrepareCharactersTransition()
        {
            SetButtonAsUnPressed();
        }

        private void SetButtonAsUnPressed()
        {
            if (!this._pinErrors)
            {
                // Entries are visited row by row, then by column, so row 0 column 2 comes before
                // row 1 column 0.
                var ButtonsChildren = this.Pin.Children.Where(a => a is InetPinEntry).OrderBy(a => Grid.GetRow(a)).ThenBy(a => Grid.GetColumn(a));
                foreach (InetPinEntry button in ButtonsChildren)
                {
                    ManageClickInPin(GetPinTypeFromLabel(button.Text));
                }
            }
        }

        private void ManagePinEntries(Tuple<InetPinEntry, Point> touchedPoint)
        {
            var entry = touchedPoint.Item1;
            // An UP entry is pressed and handled, while a DOWN one is only released, so a second
            // touch adds no action.
            switch (entry.State)
            {
                case InetPinEntryState.UP:
                    entry.SetPinEntryAsPressed();
                    ManageClickInPin(GetPinTypeFromLabel(entry.Text));
                    break;
                case InetPinEntryState.DOWN:
                    entry.SetPinEntryAsUnPressed();
                    break;
            }
        }

        private void ManageClickInPin(EnterPinType pinType)
        {
            if (this._pinErrors)
            {
                ViewModel.CleanPin();
                this._pinErrors = false;
            }
            else
            {
                // Only DELETE changes the PIN; other types have no effect here.
                switch (pinType)
                {
                    case EnterPinType.DELETE:
                        ViewModel.RemoveLastChar();
                        break;
                    default:
                        break;
                }
            }
        }

        private async void ManageDelete()
        {
            if (!this._pinErrors)
            {
                // A PIN of length 2 loses one character; at length 0 the image scales to half and
                // back over 500 ms in total.
                if (this.ViewModel.GetCurrentPin().LengthPin >= MAX_DEL_LENGTH)
                {
                    ManageClickInPin(EnterPinType.DELETE);
                }
                else
                {
                    await this.DeleteImage.ScaleTo(0.5, 250, Easing.CubicOut);
                    await this.DeleteImage.ScaleTo(1, 250, Easing.CubicOut);
                }
            }
            else
            {
                // This is routed through ManageClickInPin, which empties the PIN in the error
                // state.
                ManageClickInPin(EnterPinType.DELETE);
            }
        }


        private void GestirColorChange(bool IsDown)
        {
            // Swaps the icon for the pressed or released state.
            this.DeleteImage.Source = this.ViewModel.UpdateDeleteImage(IsDown);
        }

        #endregion


    }
}
