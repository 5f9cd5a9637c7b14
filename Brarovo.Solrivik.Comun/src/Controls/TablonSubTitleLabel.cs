/*
 * A TablonLabel subtype adding nothing; it inherits that label's property-change forwarding.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonSubTitleLabel : TablonLabel
    {
        public TablonSubTitleLabel()
            : base()
        {
        }
    }
}
