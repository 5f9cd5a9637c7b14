/*
 * Two drag triggers; the default value is Touch, declared first.
 */
namespace Brarovo.Solrivik.Comun.Enums
{
    public enum DragMode
    {
        Touch,        
        LongPress
    }
}
