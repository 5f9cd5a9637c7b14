/*
 * Two journal home variants; Default is zero and MorningsMeetings is one.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public enum JournalHome
    {
        Default, MorningsMeetings
    }
}
