/*
 * Three scroll directions, with None at zero as the enum's default.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public enum ScrollableFlowListViewScrollDirection
    {
        ScrollDirectionNone = 0,
        
        ScrollDirectionUp = 1,
        
        ScrollDirectionDown = 2,
    }
}
