/*
 * Three form states with lower-case names, so their ToString text is lower case.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public enum ChallengeFormStatus
    {
        completed,
        pending,
        actual
    }
}
