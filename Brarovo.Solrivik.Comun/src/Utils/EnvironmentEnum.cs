/*
 * Two environments, PRE and PRO, numbered zero and one by default.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public enum EnvironmentEnum
    {
        PRE,
        PRO
    }
}
