/*
 * Backs the popup for editing one idea field. It holds the shared IdeaItem, the field being edited
 * and its own copies of the goals. It also exposes close and action events that the page can
 * raise. The constructor derives the placeholder from the field title, and goal taps toggle
 * selection with at most three goals checked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCEditIdeaFieldPopupViewModel: BCBaseViewModel
    {
        private IdeaItem idea;
        private IdeaFieldItem ideaFieldItem;
        private ObservableCollection<GoalItem> goals;
        /// <summary>
        /// Counter text that starts as "0/500"; nothing in this class updates it.
        /// </summary>
        private string descriptionChars = "0/" + 500;
        private string placeholder;

        public IdeaItem Idea
        {
            get => idea;
            set => SetProperty(ref idea, value);
        }
        
        public IdeaFieldItem IdeaFieldItem
        {
            get => ideaFieldItem;
            set => SetProperty(ref ideaFieldItem, value);
        }
        
        public ObservableCollection<GoalItem> Goals
        {
            get => goals;
            set => SetProperty(ref goals, value);
        }
        
        public string DescriptionChars
        {
            get => descriptionChars;
            set => SetProperty(ref descriptionChars, value);
        }
        
        public string Placeholder
        {
            get => placeholder;
            set => SetProperty(ref placeholder, value);
        }
        
        public ICommand GoalSelectedCommand { get; }

        public BCEditIdeaFieldPopupViewModel(IdeaItem idea, ObservableCollection<GoalItem> goals, IdeaFieldItem ideaField)
        {
            this.Idea = idea;
            // Each goal is wrapped in a new GoalItem, so toggling here changes the new instances,
            // not the ones the caller passed. Null goals give an empty list.
            this.Goals = new ObservableCollection<GoalItem>(goals != null ? goals.Select(goal => new GoalItem(goal)).ToList() : new List<GoalItem>());
            this.IdeaFieldItem = ideaField;
            this.GoalSelectedCommand = new Command<GoalItem>(GoalSelectedCommandHandler);
            
            // Reads the field just set through IdeaFieldItem. The solution and impact titles map
            // to their detail texts, and any other title is used as is, all in upper case.
            this.Placeholder = ideaFieldItem.Title == TextResources.bc_solution
                ? TextResources.bc_solution_detail.ToUpper()
                : ideaFieldItem.Title == TextResources.bc_impact ? TextResources.bc_impact_detail.ToUpper() : ideaFieldItem.Title.ToUpper();
        }

        public event EventHandler PopupClose;

        public virtual void OnPopupClose()
        {
            PopupClose?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler PopupAction;

        public virtual void OnPopupAction()
        {
            PopupAction?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Toggles only if fewer than three goals are checked or the tapped goal is being
        /// unchecked. For example, with three checked, tapping an unchecked goal does nothing,
        /// while tapping a checked one drops the count to two.
        /// </summary>
        private void GoalSelectedCommandHandler(GoalItem goalItem)
        {
            int goalsChecked = Goals.Count(goal => goal.IsChecked);
            if (goalsChecked < 3 || goalItem.IsChecked)
            {
                goalItem.IsChecked = !goalItem.IsChecked;
            }
        }
    }
}
