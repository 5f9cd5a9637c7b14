/*
 * Bindable models: one groups participation items under a status, with expansion and paging state
 * where the loaded item count serves as the next offset; the other bundles a start page, two flags
 * and a completion command for a process.
 */
using System.Collections.ObjectModel;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class BCParticipationPageItem : ObservableObject
    {
        public string CategoryId { get; set; }

        private string statusTitle;
        public string StatusTitle
        {
            get => statusTitle;
            set => SetProperty(ref statusTitle, value);
        }


        private string statusTag;
        public string StatusTag
        {
            get => statusTag;
            // The incoming value is passed through BCParticipationItem.GetStatus before storing,
            // so the getter returns the converted result, not the raw value.
            set => SetProperty(ref statusTag, BCParticipationItem.GetStatus(value)); // Convertir aquí
        }

        private ObservableCollection<BCParticipationItem> participationItems;
        public ObservableCollection<BCParticipationItem> ParticipationItems
        {
            get => participationItems;
            set => SetProperty(ref participationItems, value);
        }

        /// <summary>
        /// Starts true, so HasMoreItems reports more items until it is set false.
        /// </summary>
        public bool hasMoreItems = true;
        private bool isExpanded;
        public bool IsExpanded
        {
            get => isExpanded;
            set => SetProperty(ref isExpanded, value);
        }

        public bool HasMoreItems
        {
            get => hasMoreItems;
            set => SetProperty(ref hasMoreItems, value);
        }

        /// <summary>
        /// Computed from the loaded count: 10 items give an offset of 10, a null collection gives
        /// 0; it raises no change notification itself.
        /// </summary>
        public int Offset => ParticipationItems?.Count ?? 0;
        
        private bool statusIsParticipate;
        public bool StatusIsParticipate
        {
            get => statusIsParticipate;
            set => SetProperty(ref statusIsParticipate, value);
        }

        private bool statusIsOngoing;
        public bool StatusIsOngoing
        {
            get => statusIsOngoing;
            set => SetProperty(ref statusIsOngoing, value);
        }
    }
    
    /// <summary>
    /// Plain holder without change notification, unlike the class above.
    /// </summary>
    public class ProcessItem
    {
        public Xamarin.Forms.Page StartPage { get; set; }  
        public bool IsSubProcess { get; set; }
        public System.Windows.Input.ICommand OnProcessCompletedCommand { get; set; }  
        public bool ForcePopToProcess { get; set; }
    }
}
