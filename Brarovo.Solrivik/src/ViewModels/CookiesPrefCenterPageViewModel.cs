/*
 * Backs a cookie preference center page. It takes the preference center from a SolviTroInfo,
 * orders its groups, and collects in ActualSelections only the groups whose toggle differs from
 * their stored state. Accept and reject pass an all-or-nothing choice to ISolviTroService, while
 * save sends just the collected changes. Each of the three actions then pops the page.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class CookiesPrefCenterPageViewModel : BaseViewModel
    {
        #region Properties        

        private SolviTroInfo solviTroInfo;
        public SolviTroInfo SolviTroInfo { get { return solviTroInfo; } set { SetProperty(ref solviTroInfo, value); } }

        private SolviTroPreferenceCenter solviTroPrefCenter;
        public SolviTroPreferenceCenter SolviTroPrefCenter { get { return solviTroPrefCenter; } set { SetProperty(ref solviTroPrefCenter, value); } }

        /// <summary>
        /// Maps CustomGroupId to the newly chosen on/off value. A group appears here only while its
        /// toggle disagrees with its stored status.
        /// </summary>
        private Dictionary<string, bool> actualSelections;
        public Dictionary<string, bool> ActualSelections { get { return actualSelections; } set { SetProperty(ref actualSelections, value); } }
        #endregion

        #region Services

        ISolviTroService solviTroService = DependencyService.Get<ISolviTroService>();

        #endregion

        #region Commands

        public ICommand AcceptPrefCenterCommand { get; }
        public ICommand RejectPrefCenterCommand { get; }
        public ICommand SaveChangesPrefCenterCommand { get; }
        public ICommand OnToggledCommand { get; }

        #endregion

        #region Constructors

        public CookiesPrefCenterPageViewModel() : base()
        {
            AcceptPrefCenterCommand = new Command(AcceptPrefCenterCommandHandler);
            RejectPrefCenterCommand = new Command(RejectPrefCenterCommandHandler);
            SaveChangesPrefCenterCommand = new Command(SaveChangesPrefCenterCommandHandler);
            OnToggledCommand = new Command<SolviTroPreferenceGroup>(OnToggledCommandHandler);
        }

        /// <summary>
        /// Groups are sorted by Order ascending, so the page lists them in that order. The sorted
        /// list is written back onto the SolviTroInfo passed in. SetInitialStatus runs on each
        /// group before any toggle is handled, and ActualSelections starts empty, meaning no
        /// changes yet.
        /// </summary>
        public CookiesPrefCenterPageViewModel(SolviTroInfo solviTroInfo) : this()
        {
            SolviTroInfo = solviTroInfo;
            solviTroInfo.SolviTroPreferenceCenter.Groups = solviTroInfo.SolviTroPreferenceCenter.Groups?.OrderBy(g => g.Order).ToList();
            SolviTroPrefCenter = solviTroInfo.SolviTroPreferenceCenter;
            foreach (SolviTroPreferenceGroup group in SolviTroPrefCenter.Groups)
            {
                group.SetInitialStatus();
            }
            ActualSelections = new Dictionary<string, bool>();
        }
        #endregion

        #region Commands Handlers methods

        private void AcceptPrefCenterCommandHandler()
        {
            solviTroService.AcceptAllCookiesPrefCenter();
            Navigation.PopAsync();
        }
        private void RejectPrefCenterCommandHandler()
        {
            solviTroService.RejectAllCookiesPrefCenter();
            Navigation.PopAsync();
        }
        private void SaveChangesPrefCenterCommandHandler()
        {
            // Only the differing groups collected by OnToggledCommandHandler are sent. Groups
            // switched back to their starting value are not included.
            solviTroService.SaveChangesPrefCenter(ActualSelections);
            Navigation.PopAsync();
        }

        /// <summary>
        /// Records a group only while its toggle disagrees with its stored status. For example,
        /// switching off a group stored as Active makes StatusActive false, so the entry
        /// (CustomGroupId, false) is added. Switching it back on matches the stored status again,
        /// so the entry is removed.
        /// </summary>
        private void OnToggledCommandHandler(SolviTroPreferenceGroup group)
        {
            if ((group.StatusState == GroupStatus.Active && group.StatusActive) || (group.StatusState == GroupStatus.Inactive && !group.StatusActive))
            {
                if (ActualSelections.ContainsKey(group.CustomGroupId))
                {
                    ActualSelections.Remove(group.CustomGroupId);
                }
            }
            else
            {
                ActualSelections.Add(group.CustomGroupId, group.StatusActive);
            }
        }

        #endregion
    }
}
