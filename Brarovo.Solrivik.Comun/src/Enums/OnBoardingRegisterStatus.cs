/*
 * Named stages of onboarding registration, integer-backed from Init as zero up to Exit as eleven.
 */
namespace Brarovo.Solrivik.Comun.Enums
{
    public enum OnBoardingRegisterStatus
    {
        Init,
        PhoneOrMail,
        ActivationCode,
        ErrorCode,
        InfoData,
        Password,
        CheckPassword,
        InitRSA,
        NewCodeRSA,
        RSA,
        Finish,
        Exit
    }
}
