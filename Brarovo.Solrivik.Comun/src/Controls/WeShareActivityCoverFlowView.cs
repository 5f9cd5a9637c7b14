/*
 * A CoverFlowView whose front and back view processors both use a ScaleFactor of 1. Because
 * DefaultIsCyclical is false, by default the cards stop at either end instead of wrapping around.
 */
using PanCardView;
using PanCardView.Processors;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareActivityCoverFlowView : CoverFlowView
    {
        public WeShareActivityCoverFlowView()
            : base(new BaseCoverFlowFrontViewProcessor
            {
                ScaleFactor = 1
            },
                  new BaseCoverFlowBackViewProcessor
                  {
                      ScaleFactor = 1
                  })
        {
        }

        protected override bool DefaultIsCyclical => false;
    }
}
