/*
 * Holds a team member's Name and Job as two bindable strings, and each setter passes its backing
 * field to SetProperty.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class BCTeamMember : ObservableObject
    {
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                SetProperty(ref name, value);
            }
        }

        private string job;
        public string Job
        {
            get { return job; }
            set
            {
                SetProperty(ref job, value);
            }
        }
    }
}
