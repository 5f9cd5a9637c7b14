/*
 * A MultiLineLabel subtype with no added members or behaviour of its own.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonInfoLabel : MultiLineLabel
    {
        public TablonInfoLabel()
        {
        }
    }
}
