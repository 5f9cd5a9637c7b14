/*
 * Subclasses DoneEntry without adding any members, so it gives that behavior a separate type name.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetSearchForScrollEntry : DoneEntry
    {
    }
}
