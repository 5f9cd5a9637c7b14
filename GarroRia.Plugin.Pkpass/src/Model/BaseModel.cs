using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GarroRia.Plugin.Pkpass.Model
{
    /// <summary>
    /// Base of the models whose values a view can bind to; raises PropertyChanged.
    /// </summary>
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
