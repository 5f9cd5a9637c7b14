/*
 * Supplies two carousel controls; the coverflow variant completes HardSetAsync synchronously after
 * calling SetAllViews(true).
 */
using PanCardView;

namespace Brarovo.Solrivik.Tablon.Controls
{
    public class TBCarouselViewControl : CarouselView.FormsPlugin.Abstractions.CarouselViewControl
    {
    }

    public class TBCoverflowView : PanCardView.CoverFlowView
    {
        protected override System.Threading.Tasks.Task HardSetAsync()
        {
            this.SetAllViews(true);
            return System.Threading.Tasks.Task.FromResult(true);
        }
    }
}
