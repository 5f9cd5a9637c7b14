/*
 * A GeneralButton subtype with no added members; only its type differs.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonHeaderButton : GeneralButton
    {
        public TablonHeaderButton() : base()
        {
        }
    }
}
