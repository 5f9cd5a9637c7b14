/*
 * Drives the page where a BoostTheChange idea is created or edited, adjusting its labels and step
 * bar according to the flow that opened it. The constructor stores two flags saying which flow
 * opened the page. OnAppearing reads those flags and the view model's EditIdea, FromJoinIdea and
 * IsObservationsGroup to pick texts and build the step bar. It also subscribes to theme and
 * view-model change events, which OnDisappearing removes again. ChechAnswers and the IsPublishing
 * handler both go through CheckButton, so the upload button is enabled only when the required
 * answers exist and nothing is being published.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    /// <summary>
    /// Página que define la vista crear una idea/observación del BoostTheChange
    /// </summary>
    public partial class BCCreateIdeaPage : BCCreateIdeaPageXaml
    {
        #region Propiedades

        /// <summary>
        /// Set to the newly built page in the constructor and set back to null when that page's
        /// OnDisappearing runs; it is not reassigned in OnAppearing.
        /// </summary>
        public static BCCreateIdeaPage Page { get; private set; }
        private bool fromCreateObservation;
        private bool fromIdeaDetail;

        #endregion Propiedades

        #region Constructor

        public BCCreateIdeaPage(bool fromCreateObservation, bool fromIdeaDetail = false)
        {
            InitializeComponent();
            Page = this;
            this.fromCreateObservation = fromCreateObservation;
            this.fromIdeaDetail = fromIdeaDetail;

        }

        #endregion Constructor

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Reapplied by App_UpdateOSAppTheme whenever the view model raises a theme change
            // while the page is shown.
            statusBarStyleManager.SetDarkTheme();

            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            // Paired with the removal in OnDisappearing, so each appear and disappear cycle leaves
            // one handler attached at most.
            BindingContext.PropertyChanged += IsPublishingPropertyChanged;
            BCRootPage.RootPageInstance.HideBottomMenu();

            // Si se trata de una observación no queremos mostrar el sumario
            if (fromCreateObservation && !BindingContext.IsObservationsGroup)
            {
                // This applies only when the page was opened from an observation outside an
                // observations group; the description is then capped at five lines instead.
                Summary.IsVisible = false;
                DescriptionLabel.MaxLines = 5;
            }

            if (!BindingContext.EditIdea)
            {
                if (BindingContext.FromJoinIdea)
                {
                    FirstLabel.Text = !BindingContext.IsObservationsGroup ? TextResources.bc_create_idea_join_observation : TextResources.bc_create_idea_join_group;
                    // The join flow uses three equal star columns; only the third segment (i == 2)
                    // gets the indicator colour, marking the last of three steps.
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                    for (int i = 0; i < 3; i++)
                    {
                        var boxView = new BoxView
                        {
                            HeightRequest = 1,
                            BackgroundColor = i == 2 ? (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"] : (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]
                        };
                        Grid.SetColumn(boxView, i);
                        ProgressBar.Children.Add(boxView);
                    }
                }
                else
                {
                    // fromIdeaDetail only changes the heading text; both branches build the same
                    // two-segment bar.
                    if (!fromIdeaDetail)
                    {
                        FirstLabel.Text = !BindingContext.IsObservationsGroup ? TextResources.bc_observation_check_observation : TextResources.bc_summary_group;
                    }
                    else
                    {
                        FirstLabel.Text = !BindingContext.IsObservationsGroup ? TextResources.bc_create_idea_join_observation : TextResources.bc_create_idea_join_group;
                    }

                    // Two equal columns; the loop below colours i == 1 with the indicator colour,
                    // so the second of two steps is highlighted.
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                    for (int i = 0; i < 2; i++)
                    {
                        var boxView = new BoxView
                        {
                            HeightRequest = 1,
                            BackgroundColor = i == 1 ? (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"] : (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]
                        };
                        Grid.SetColumn(boxView, i);
                        ProgressBar.Children.Add(boxView);
                    }
                }
            }
            else
            {
                // When editing, the step bar is hidden and the heading gets its own margin in
                // place of the bar.
                ProgressBar.IsVisible = false;
                FirstLabel.Text = !BindingContext.IsObservationsGroup ? TextResources.bc_edit_idea_info : TextResources.bc_edit_idea_info_group;
                FirstLabel.Margin = new Thickness(16, 8, 16, 4);
            }

            NavigationBar.Title = BindingContext.EditIdea ? TextResources.bc_edit_idea : TextResources.bc_add_idea;
            UploadButton.Text = BindingContext.EditIdea ? TextResources.save.ToUpper() : TextResources.bc_upload_idea.ToUpper();

            if (BindingContext.EditIdea)
            {
                // In edit mode, the idea already holds answers, so the button state is worked out
                // at once from the existing data.
                ChechAnswers();
            }
        }

        protected override void OnDisappearing()
        {
            BindingContext.PropertyChanged -= IsPublishingPropertyChanged;
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            // Runs only when editing, the change was not published, and both the idea and its
            // saved initial copy exist. The ten answer fields are copied back from
            // InitialIdeaToEdit, so edits left unsaved do not stay on the idea object.
            if (BindingContext.EditIdea && !BindingContext.IsPublished && BindingContext.Idea != null && BindingContext.InitialIdeaToEdit != null)
            {
                BindingContext.Idea.Solution = BindingContext.InitialIdeaToEdit.Solution;
                BindingContext.Idea.Goals = BindingContext.InitialIdeaToEdit.Goals;
                BindingContext.Idea.Impact = BindingContext.InitialIdeaToEdit.Impact;
                BindingContext.Idea.Inspiration = BindingContext.InitialIdeaToEdit.Inspiration;
                BindingContext.Idea.Needs = BindingContext.InitialIdeaToEdit.Needs;
                BindingContext.Idea.Budget = BindingContext.InitialIdeaToEdit.Budget;
                BindingContext.Idea.Who = BindingContext.InitialIdeaToEdit.Who;
                BindingContext.Idea.Time = BindingContext.InitialIdeaToEdit.Time;
                BindingContext.Idea.Risks = BindingContext.InitialIdeaToEdit.Risks;
                BindingContext.Idea.Link = BindingContext.InitialIdeaToEdit.Link;
            }

            Page = null;
            base.OnDisappearing();
        }

        #endregion Events

        #region Methods


        /// <summary>
        /// Sets both the button's look and BindingContext.Answered from one check. The check needs
        /// a non-empty Solution, a Goals count that is not 0, and a non-empty Impact. A null Goals
        /// list gives null from ?.Count, and null != 0 is true, so it does not block. An empty
        /// list, or one with no checked goal, gives 0 and blocks.
        /// </summary>
        public void ChechAnswers()
        {
            var enabled = true;
            // Si la idea tiene solución, algún objetivo marcado e impacto, se desbloquea el botón de subir idea
            if (!BindingContext.Idea.Solution.IsNullOrEmpty() &&
                BindingContext.Idea.Goals?.Count(goal => goal.IsChecked) != 0 &&
                !BindingContext.Idea.Impact.IsNullOrEmpty())
            {
            }
            else
            {
                enabled = false;
            }

            CheckButton(enabled);
            BindingContext.Answered = enabled;
        }
        /// <summary>
        /// Si el device cambia el theme se vuelve a aplicar el theme necesario a la página
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }

        /// <summary>
        /// Reacts only to IsPublishing changes. While publishing, the button is greyed, the whole
        /// page ignores touches, the right label is disabled and the back icon turns grey. When
        /// publishing ends, CheckButton receives true, so the button is re-enabled on this path.
        /// </summary>
        private void IsPublishingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BindingContext.IsPublishing))
            {
                CheckButton(!BindingContext.IsPublishing);
                thisBCCreateIdeaPage.InputTransparent = BindingContext.IsPublishing;
                NavigationBar.RightLabelEnabled = BindingContext.IsPublishing ? false : true;
                NavigationBar.LeftIconImage = BindingContext.IsPublishing ? "ic_back_gray" : "ic_back_bc_white";
            }
        }

        /// <summary>
        /// The button is enabled only if answered is true and IsPublishing is false. White text and
        /// border mark it as enabled; the indicator colour marks it as disabled.
        /// ButtonGrid.IsEnabled is what actually allows or blocks taps.
        /// </summary>
        private void CheckButton(bool answered)
        {
            if (answered && !BindingContext.IsPublishing)
            {
                UploadButton.TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
                UploadButton.BorderColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
                ButtonGrid.IsEnabled = true;
            }
            else
            {
                UploadButton.TextColor = (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"];
                UploadButton.BorderColor = (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"];
                ButtonGrid.IsEnabled = false;
            }
        }

        #endregion Methods
    }

}
