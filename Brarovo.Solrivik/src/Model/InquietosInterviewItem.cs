/*
 * Holds one question and its answer from an interview group as bindable text. Either may be null
 * when the group lacked that field.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class InquietosInterviewItem : ObservableObject
    {
        public string Question
        {
            get => question;
            set => SetProperty(ref question, value);
        }
        private string question;

        public string Answer
        {
            get => answer;
            set => SetProperty(ref answer, value);
        }
        private string answer;

        public InquietosInterviewItem(string question, string answer)
        {
            Question = question;
            Answer = answer;
        }
    }
}
