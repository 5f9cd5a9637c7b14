/*
 * Subclasses BorderlessEntry without adding any members, so it gives that behavior a separate type
 * name.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class SecureBorderlessEntry : BorderlessEntry
    {
    }
}
