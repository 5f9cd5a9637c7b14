/*
 * Built the same way as the activity cover flow view, but with a ScaleFactor of 0.88 on both view
 * processors; cycling is off by default.
 */
using PanCardView;
using PanCardView.Processors;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareCoverFlowView : CoverFlowView
    {
        public WeShareCoverFlowView()
            : base(new BaseCoverFlowFrontViewProcessor
            {
                ScaleFactor = 0.88
            },
                  new BaseCoverFlowBackViewProcessor
                  {
                      ScaleFactor = 0.88
                  })
        {
        }

        protected override bool DefaultIsCyclical => false;
    }
}
