/*
 * Describes one picker entry: the Text to show, plus a Command and the CommandParameter to pass to
 * it. The class stores these values but never runs the command itself.
 */
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class RootPickerItem : ObservableObject
    {
        private string text;
        public string Text
        {
            get
            {
                return text;
            }

            set
            {
                SetProperty(ref text, value);
            }
        }

        private ICommand command;
       
        public ICommand Command
        {
            get 
            {
                return command;
            }

            set
            {
                SetProperty(ref command, value);
            }
        }

        /// <summary>
        /// This is typed as object, so nothing here checks that the value fits what Command
        /// expects.
        /// </summary>
        private object commandParameter;

        public object CommandParameter
        {
            get
            {
                return commandParameter;
            }

            set
            {
                SetProperty(ref commandParameter, value);
            }
        }
    }
}
