/*
 * Carries two settable parameterless callbacks, one per image source choice; each stays null until
 * assigned.
 */
using System;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public class TBAdvertisementImageOptionDelegate
    {
        #region Propeties definitions

        public Action ImageGalleryClicked { get; set; }

        public Action CameraClicked { get; set; }
        #endregion
    }
}
