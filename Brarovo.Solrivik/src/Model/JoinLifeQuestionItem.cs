/*
 * Holds one FAQ entry read from a group of content fields: the question and the answer, each the
 * first value of the first field with its path. It also holds the expanded state the view binds to
 * and a command that toggles it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// One question of the JoinLife FAQ; tapping the question shows or hides its answer.
    /// </summary>
    public class JoinLifeQuestionItem : ObservableObject
    {
        private const string QUESTION_PATH = "question";
        private const string ANSWER_PATH = "answer";

        /// <summary>
        /// Starts false, so every answer begins hidden.
        /// </summary>
        private bool isAnswerExpanded;

        public string Question { get; }
        public string Answer { get; }

        public bool IsAnswerExpanded
        {
            get => isAnswerExpanded;
            set => SetProperty(ref isAnswerExpanded, value);
        }

        public ICommand QuestionTappedCommand { get; }

        public JoinLifeQuestionItem(IEnumerable<ContentField> fields)
        {
            Question = fields?.FirstOrDefault(f => f?.Path == QUESTION_PATH)?.Value?.FirstOrDefault();
            Answer = fields?.FirstOrDefault(f => f?.Path == ANSWER_PATH)?.Value?.FirstOrDefault();
            // Each execution flips the current state through the property setter, so a second tap
            // hides what the first one showed.
            QuestionTappedCommand = new Command(() => IsAnswerExpanded = !IsAnswerExpanded);
        }
    }
}
