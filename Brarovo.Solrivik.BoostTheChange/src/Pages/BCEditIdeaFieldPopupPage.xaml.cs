/*
 * Popup page for editing one field of an idea. On appearing it hooks up the close and save
 * buttons, takes its view model from the binding context, and fills and sizes the editor from the
 * stored answer. Saving copies the editor text into the field and, through a table of setters
 * keyed by title, into the matching idea property; for the goals field it copies the goal list
 * instead. It then removes the popup and notifies the view model. The popupViewModel field is set
 * in OnAppearing, so anything that reads it needs the page to have appeared first.
 */
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{

    public partial class BCEditIdeaFieldPopupPage : Rg.Plugins.Popup.Pages.PopupPage, IClosable
    {
        /// <summary>
        /// Assigned in OnAppearing; OnDisappearing and PlaceholderEditor_TextChanged read it, so
        /// they rely on the page having appeared.
        /// </summary>
        private BCEditIdeaFieldPopupViewModel popupViewModel;
        public BCEditIdeaFieldPopupPage()
        {
            InitializeComponent();
            // The goal rows are built by the template in the page's other part.
            GoalsList.ItemTemplate = new DataTemplate(new GoalItemTemplate { parentValues = new object[] { GoalsList, this } }.LoadDataTemplate);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // These handlers are removed in OnDisappearing, so showing the popup again does not
            // stack duplicate subscriptions.
            CloseButton.Clicked += OnCloseClicked;
            SaveButton.Clicked += OnSaveClicked;

            popupViewModel = (BCEditIdeaFieldPopupViewModel)BindingContext;

            if (!String.IsNullOrWhiteSpace(popupViewModel.IdeaFieldItem.Answer))
            {
                Placeholder.Text = popupViewModel.IdeaFieldItem.Answer;
                // Height grows by 16 for each full 40 characters, using integer division: a
                // 95-character answer gives 95 / 40 = 2, so 16 + 2 * 16 = 48.
                Placeholder.HeightRequest = 16 + (popupViewModel.IdeaFieldItem.Answer.Length / 40) * 16;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    Placeholder.Margin = new Thickness(0, 10, 0, 7);
                }
            }

            // Uses the smaller font resource while the editor is empty and the larger one once it
            // has text.
            Placeholder.FontSize = string.IsNullOrEmpty(Placeholder.Text) ? (int)Application.Current.Resources["11HelveticaSize"] : (int)Application.Current.Resources["13HelveticaSize"];

            Placeholder.TextChanged += (sender, e) =>
            {
                Placeholder.FontSize = string.IsNullOrEmpty(Placeholder.Text) ? (int)Application.Current.Resources["11HelveticaSize"] : (int)Application.Current.Resources["13HelveticaSize"];
                int lines = Placeholder.Text.Length / 40;
                double placeholderHeight = lines * 16;
                // Below 40 characters, lines is 0 and the current height is kept, so shortening
                // the text does not shrink the editor. For example, 100 characters gives 2 lines
                // and a height of 16 + 32 = 48.
                Placeholder.HeightRequest = lines < 1 ? Placeholder.HeightRequest : 16 + placeholderHeight;
            };

            // The goals field is recognised by matching its title against the localized goals
            // title. It is then flagged and shows the max-goals description in place of its own
            // question.
            if (popupViewModel.IdeaFieldItem.Title.Equals(Comun.Localization.TextResources.bc_goals))
            {
                popupViewModel.IdeaFieldItem.IsGoalsField = true;
                Question.Text = Comun.Localization.TextResources.bc_goals_description_max_goals;
            }
            else
            {
                Question.Text = popupViewModel.IdeaFieldItem.Question;
            }
            
            if (Placeholder.IsVisible)
            {
                Placeholder.Focus();
            }
        }

        protected override void OnDisappearing()
        {
            // For the goals field, the question is set to the general goals description when the
            // popup goes away.
            if (popupViewModel.IdeaFieldItem.Title.Equals(Comun.Localization.TextResources.bc_goals))
            {
                popupViewModel.IdeaFieldItem.Question = Comun.Localization.TextResources.bc_goals_description;
            }

            CloseButton.Clicked -= OnCloseClicked;
            SaveButton.Clicked -= OnSaveClicked;

            base.OnDisappearing();
        }

        /// <summary>
        /// Removes the popup before calling OnPopupClose, and writes nothing back to the idea,
        /// unlike the save path.
        /// </summary>
        public async Task Close()
        {
            var popupViewModel = (BCEditIdeaFieldPopupViewModel)BindingContext;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
            popupViewModel.OnPopupClose();
        }

        private async void OnCloseClicked(object sender, EventArgs e)
        {
            await Close();
        }

        private async void OnSaveClicked(object sender, EventArgs e)
        {
            BCEditIdeaFieldPopupViewModel popupViewModel = (BCEditIdeaFieldPopupViewModel)BindingContext;

            if (!popupViewModel.IdeaFieldItem.IsGoalsField)
            {
                // An editor holding only whitespace is stored as an empty string.
                popupViewModel.IdeaFieldItem.Answer = !String.IsNullOrWhiteSpace(Placeholder.Text) ? Placeholder.Text : string.Empty;

                // Each localized title maps to a setter for one idea property. A title that is not
                // in the table updates only the field's Answer.
                var dic = new System.Collections.Generic.Dictionary<string, Action<string>>
                {
                    { Comun.Localization.TextResources.bc_solution, (answer) => { popupViewModel.Idea.Solution = answer; }},
                    { Comun.Localization.TextResources.bc_impact, (answer) => { popupViewModel.Idea.Impact = answer; }},
                    { Comun.Localization.TextResources.bc_inspiration, (answer) => { popupViewModel.Idea.Inspiration = answer; }},
                    { Comun.Localization.TextResources.bc_needs, (answer) => { popupViewModel.Idea.Needs = answer; }},
                    { Comun.Localization.TextResources.bc_budget, (answer) => { popupViewModel.Idea.Budget = answer; }},
                    { Comun.Localization.TextResources.bc_who, (answer) => { popupViewModel.Idea.Who = answer; }},
                    { Comun.Localization.TextResources.bc_time, (answer) => { popupViewModel.Idea.Time= answer; }},
                    { Comun.Localization.TextResources.bc_risk, (answer) => { popupViewModel.Idea.Risks= answer; }},
                    { Comun.Localization.TextResources.bc_link, (answer) => { popupViewModel.Idea.Link= answer; }}
                };
                var key = popupViewModel.IdeaFieldItem.Title;
                if (dic.ContainsKey(key))
                {
                    dic[key](popupViewModel.IdeaFieldItem.Answer);
                }

            }
            else
            {
                popupViewModel.Idea.Goals = popupViewModel.Goals;
            }

            // For required fields, the create-idea page rechecks the answers before the popup is
            // removed.
            if (popupViewModel.IdeaFieldItem.Required)
            {
                BCCreateIdeaPage.Page.ChechAnswers();
            }
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
            // OnPopupAction runs only after the popup has been removed from the popup stack.
            popupViewModel.OnPopupAction();
        }

        private void PlaceholderEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            NumberCharsLabel.TextColor = Placeholder.Text.Length > 0 ? (Color)Application.Current.Resources["ColorWhiteBoostTheChange"] : (Color)Application.Current.Resources["ColorPlaceHolderBoost"];
            // The counter shows the current length against 500, for example "37/500".
            popupViewModel.DescriptionChars = Placeholder.Text.Length.ToString() + "/" + 500.ToString();
        }
    }
}
