/*
 * Pairs a Number with its Concept as two bindable strings. Because Number is kept as text, the
 * class does no numeric parsing or formatting.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class BCStatistic : ObservableObject
    {
        private string number;	
        public string Number	
        {
            get { return number; }
            set
            {
                SetProperty(ref number, value);
            }
        }
        private string concept;	
        public string Concept	
        {
            get { return concept; }
            set
            {
                SetProperty(ref concept, value);
            }
        }
    }
}
