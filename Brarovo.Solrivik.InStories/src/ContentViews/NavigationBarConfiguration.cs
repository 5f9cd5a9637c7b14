
namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// Navigation bar configuration.
    /// </summary>
    public class NavigationBarConfiguration
    {
        /// <summary>
        /// Gets or sets the left action.
        /// </summary>
        public InStoriesNavigationBar.NavigationAction LeftAction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the right action.
        /// </summary>
        public InStoriesNavigationBar.NavigationAction RightAction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the right secondary action.
        /// </summary>
        public InStoriesNavigationBar.NavigationAction RightSecondaryAction
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to None when the constructor's last argument is omitted. Configure writes it to
        /// the bar's tertiary action like the other three actions.
        /// </summary>
        public InStoriesNavigationBar.NavigationAction RightTertiaryAction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the left command.
        /// </summary>
        public System.Windows.Input.ICommand LeftCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the right command.
        /// </summary>
        public System.Windows.Input.ICommand RightCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the secondary right command.
        /// </summary>
        public System.Windows.Input.ICommand RightSecondaryCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Null means "leave the bar's current HasRightIcon as it is"; true or false overrides it.
        /// The secondary and tertiary flags below follow the same rule.
        /// </summary>
        public bool? RightIconIsVisible
        {
            get; set;
        }

        public bool? RightSecondaryIconIsVisible
        {
            get; set;
        }
        public bool? RightTertiaryIconIsVisible
        {
            get; set;
        }

        /// <summary>
        /// Not nullable, so Configure always writes it. The default false hides the publish button
        /// on a bar that was showing it. The apply button and left-title flags behave the same way.
        /// </summary>
        public bool RightButtonPublishIsVisible
        {
            get; set;
        }

        public bool RightButtonApplyIsVisible
        {
            get; set;
        }

        public bool IsLeftTitleVisible
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the impersonation icon is visible.
        /// </summary>
        public bool ImpersonationIconIsVisible { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; } = (string)InStoriesNavigationBar.TitleProperty.DefaultValue;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:Brarovo.Solrivik.InStories.ContentViews.NavigationBarConfiguration"/> line is visible.
        /// </summary>
        /// <value><c>true</c> if line is visible; otherwise, <c>false</c>.</value>
        public bool LineIsVisible { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Brarovo.Solrivik.InStories.ContentViews.NavigationBarConfiguration"/> class.
        /// </summary>
        /// <param name="leftAction">Left action.</param>
        /// <param name="rightAction">Right action.</param>
        /// <param name="rightSecondaryAction">Right Secondary action.</param>
        public NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction leftAction,
            InStoriesNavigationBar.NavigationAction rightAction = InStoriesNavigationBar.NavigationAction.None,
            InStoriesNavigationBar.NavigationAction rightSecondaryAction = InStoriesNavigationBar.NavigationAction.None,
            InStoriesNavigationBar.NavigationAction rightTertiaryAction = InStoriesNavigationBar.NavigationAction.None)
        {
            // Only the left and right actions are required; the secondary and tertiary slots
            // default to None.
            this.LeftAction = leftAction;
            this.RightAction = rightAction;
            this.RightSecondaryAction = rightSecondaryAction;
            this.RightTertiaryAction = rightTertiaryAction;
        }

        /// <summary>
        /// Configure the specified navigationBar.
        /// </summary>
        /// <param name="navigationBar">Navigation bar.</param>
        public void Configure(InStoriesNavigationBar navigationBar)
        {
            navigationBar.ImpersonationIconIsVisible = this.ImpersonationIconIsVisible;
            // The four actions are written before the commands and visibility flags. Because of
            // this order, any explicit command or visibility below is the last write within this
            // method. Setting a bindable property to its current value raises no change callback.
            navigationBar.LeftIconAction = this.LeftAction;
            navigationBar.RightIconAction = this.RightAction;
            navigationBar.RightSecondaryIconAction = this.RightSecondaryAction;
            navigationBar.RightTertiaryIconAction = this.RightTertiaryAction;
            // A null Title leaves the bar's existing title untouched instead of clearing it.
            if (this.Title != null)
            {
                navigationBar.Title = this.Title;
            }
            // Null commands are skipped, so a command already bound on the bar survives when the
            // configuration sets none.
            if (this.LeftCommand != null)
            {
                navigationBar.LeftIconCommand = this.LeftCommand;
            }
            if (this.RightCommand != null)
            {
                navigationBar.RightIconCommand = this.RightCommand;
            }
            if (this.RightSecondaryCommand != null)
            {
                navigationBar.RightSecondaryIconCommand = this.RightSecondaryCommand;
            }
            if (this.RightIconIsVisible != null)
            {
                // HasValue was checked above, so GetValueOrDefault returns the stored value here
                // and never the false fallback.
                navigationBar.HasRightIcon = this.RightIconIsVisible.GetValueOrDefault();
            }
            if (this.RightSecondaryIconIsVisible != null)
            {
                navigationBar.HasRightSecondaryIcon = this.RightSecondaryIconIsVisible.GetValueOrDefault();
            }
            if (this.RightTertiaryIconIsVisible != null)
            {
                navigationBar.HasRightTertiaryIcon = this.RightTertiaryIconIsVisible.GetValueOrDefault();
            }
            // These four flags are always assigned, whether or not the caller changed them from
            // their defaults.
            navigationBar.HasLine = this.LineIsVisible;
            navigationBar.IsLeftTitleVisible = this.IsLeftTitleVisible;
            navigationBar.HasRightButtonPublish = this.RightButtonPublishIsVisible;
            navigationBar.HasRightButtonApply = this.RightButtonApplyIsVisible;
        }
    }
}
