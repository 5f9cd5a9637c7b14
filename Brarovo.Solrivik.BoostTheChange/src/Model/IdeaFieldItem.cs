/*
 * Holds one field of an idea form as bindable state: an icon, a title, the question shown, the
 * answer entered, whether the field is required and whether it is a goals field. Every setter goes
 * through SetProperty inherited from ObservableObject.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class IdeaFieldItem : ObservableObject
    {
        string icon;
        public string Icon
        {
            get { return this.icon; }
            set { SetProperty(ref icon, value); }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private string question;
        public string Question
        {
            get { return question; }
            set { SetProperty(ref question, value); }
        }

        private string answer;
        public string Answer
        {
            get { return answer; }
            set { SetProperty(ref answer, value); }
        }

        /// <summary>
        /// Defaults to false, so a field is optional until Required is set.
        /// </summary>
        private bool required;
        public bool Required
        {
            get { return required; }
            set { SetProperty(ref required, value); }
        }

        /// <summary>
        /// Defaults to false, like Required.
        /// </summary>
        private bool isGoalsField;
        public bool IsGoalsField
        {
            get { return isGoalsField; }
            set { SetProperty(ref isGoalsField, value); }
        }
    }
}
