/*
 * Holds navigation bar settings and copies them onto a WeShareNavigationBar when Configure is
 * called. The left and right actions come from the constructor, and the other properties are set
 * afterwards, before Configure runs. Title, commands and right icon visibility are applied only
 * when they have a value, so unset ones keep what the bar already shows.
 */
using System.Windows.Input;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    public class NavigationBarConfiguration
    {
        /// <summary>
        /// Starts from the bar's own default title. If that default is not a string, the as cast
        /// gives null and Configure leaves the bar's title alone.
        /// </summary>
        public string Title { get; set; } = WeShareNavigationBar.TitleProperty.DefaultValue as string;
        public WeShareNavigationBar.NavigationAction LeftAction { get; set; }
        public WeShareNavigationBar.NavigationAction RightAction { get; set; }
        public ICommand LeftCommand { get; set; }
        public ICommand RightCommand { get; set; }
        /// <summary>
        /// Nullable so that null means the bar keeps its current right icon visibility instead of
        /// being forced to false.
        /// </summary>
        public bool? RightIconIsVisible { get; set; }
        public bool RightButtonIsVisible { get; set; }
        public bool LineIsVisible { get; set; } = true;

        public NavigationBarConfiguration (WeShareNavigationBar.NavigationAction leftAction, WeShareNavigationBar.NavigationAction rightAction = WeShareNavigationBar.NavigationAction.None, WeShareNavigationBar.NavigationAction right2Action = WeShareNavigationBar.NavigationAction.None)
        {
            this.LeftAction = leftAction;
            this.RightAction = rightAction;
        }

        public void Configure (WeShareNavigationBar navigationBar)
        {
            // Actions are assigned without a check, so a None from the constructor replaces any
            // action the bar already had.
            navigationBar.LeftIconAction = this.LeftAction;
            navigationBar.RightIconAction = this.RightAction;
            if (this.Title != null)
            {
                navigationBar.Title = this.Title;
            }
            if (this.LeftCommand != null)
            {
                navigationBar.LeftIconCommand = this.LeftCommand;
            }
            if (this.RightCommand != null)
            {
                navigationBar.RightIconCommand = this.RightCommand;
            }
            if (this.RightIconIsVisible.HasValue)
            {
                navigationBar.HasRightIcon = this.RightIconIsVisible.GetValueOrDefault();
            }

            // Unlike the optional settings, this is always written, so the default of true shows
            // the line even when the bar had it hidden.
            navigationBar.HasLine = this.LineIsVisible;
        }
    }
}
