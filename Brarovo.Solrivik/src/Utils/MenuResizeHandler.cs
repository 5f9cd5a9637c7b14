/*
 * Slides a menu view up from the bottom and back, tracking its visible height and a four-state
 * status. When closed, 55 units show and there is no translation; when open, the view is shifted
 * up by its height less 55 so all of it shows. Resize follows a drag by moving the view directly
 * and marking it Opening or Closing, and ResizeToNearest then animates to whichever end the drag
 * favoured. The open and close methods set their final status in finally, even if an animation
 * throws.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Utils
{
    public class MenuResizeHandler
    {
        private const int SLIDE_SPEED = 150;

        Logger Log = LoggerFactory.GetLogger(typeof(MenuResizeHandler));

        private View MenuView;
        private View MenuIcon;

        public double CurrentHeight { get; set; }


        public MenuStatusEnum MenuStatus { get; set; }

        public MenuResizeHandler(View menuView, View icon)
        {
            this.MenuView = menuView;
            MenuIcon = icon;
            MenuStatus = MenuStatusEnum.Closed;
            // 55 is the collapsed visible height used throughout.
            this.CurrentHeight = 55;
        }


        /// <summary>
        /// Re-applies the current end state with a 1 ms animation. The status is first switched to
        /// its in-between value so that the open or close method takes its animating branch rather
        /// than only snapping the icon. The returned task is not awaited.
        /// </summary>
        public void Refresh()
        {
            if (MenuStatus == MenuStatusEnum.Opened)
            {
                MenuStatus = MenuStatusEnum.Opening;
                OpenSlideUpMenuAsync(1).ConfigureAwait(false);
            }
            else if (MenuStatus == MenuStatusEnum.Closed)
            {
                MenuStatus = MenuStatusEnum.Closing;
                CloseSlideUpMenuAsync(1).ConfigureAwait(false);
            }
            else
                ResizeToNearest().ConfigureAwait(false);
        }
        


        public async Task CloseSlideUpMenuAsync(int speed = SLIDE_SPEED)
        {
            try
            {
                // When already closed, only the icon is snapped back and the view stays where it
                // is.
                if (MenuStatus == MenuStatusEnum.Closed)
                {
                    await MenuIcon.RotateXTo(0, 1, Easing.CubicInOut);
                }
                else
                {
                    MenuStatus = MenuStatusEnum.Closing;
                    await Task.WhenAll(
                         MenuIcon.RotateXTo(0, (uint)speed, Easing.CubicInOut),
                         MenuView.TranslateTo(0, 0, (uint)speed, Easing.SinIn));
                    this.CurrentHeight = 55;
                }
            }
            finally
            {
                MenuStatus = MenuStatusEnum.Closed;
            }
        }

        public async Task OpenSlideUpMenuAsync(int speed = SLIDE_SPEED)
        {
            try
            {
                if (MenuStatus == MenuStatusEnum.Opened)
                {
                    await MenuIcon.RotateXTo(180, 1, Easing.CubicInOut);
                }
                else
                {
                    MenuStatus = MenuStatusEnum.Opening;
                    await Task.WhenAll(
                        MenuIcon.RotateXTo(180, (uint)speed, Easing.CubicInOut),
                        MenuView.TranslateTo(0, -(MenuView.Height - 55), (uint)speed, Easing.SinIn));
                    this.CurrentHeight = this.MenuView.Height;
                }
            }
            finally
            {
                MenuStatus = MenuStatusEnum.Opened;
            }
        }


        /// <summary>
        /// Clamps size to the range 0 through the view's height and moves the view to show that
        /// much; with height 400 and size 200 the translation is -145.
        /// </summary>
        public void Resize(double size)
        {
            double sizeAux = size;
            if (sizeAux < 0)
                sizeAux = 0;

            if (sizeAux > this.MenuView.Height)
                sizeAux = this.MenuView.Height; 


            if (MenuStatus == MenuStatusEnum.Opened)
            {
                MenuStatus = MenuStatusEnum.Closing;
            }

            if (MenuStatus == MenuStatusEnum.Closed)
            {
                MenuStatus = MenuStatusEnum.Opening;
            }

            this.MenuView.TranslationY = -(sizeAux - 55);
            this.CurrentHeight = sizeAux;
        }

        /// <summary>
        /// A drag that starts from closed opens once it passes 110, and a drag that starts from
        /// open closes once it drops below the height less 55. With height 400, dragging down from
        /// open to 340 closes the menu. Otherwise whichever half the current height falls in
        /// decides.
        /// </summary>
        public async Task ResizeToNearest()
        {
            if (MenuStatus == MenuStatusEnum.Opening && this.CurrentHeight > 110)
            {
                await OpenSlideUpMenuAsync(SLIDE_SPEED);

            }
            else if (MenuStatus == MenuStatusEnum.Closing && this.CurrentHeight < this.MenuView.Height - 55)
            {
                await CloseSlideUpMenuAsync(SLIDE_SPEED);
            }
            else
            {
                if (this.CurrentHeight > this.MenuView.Height / 2)
                {
                    await OpenSlideUpMenuAsync(SLIDE_SPEED);
                }
                else
                {
                    await CloseSlideUpMenuAsync(SLIDE_SPEED);                  
                }
            }
        }


        public enum MenuStatusEnum
        {
            Closed,
            Opened,
            Opening,
            Closing
        }
    }
}
