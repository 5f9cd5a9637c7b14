using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.WeShare.Model
{
    /// <summary>
    /// A language an activity can be held in, checked when the activity offers it.
    /// </summary>
    public class LanguageItem : ObservableObject
    {
        private string key;
        public string Key
        {
            get { return key; }
            set { SetProperty(ref key, value); }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }
    }
}
