/*
 * Callback kinds for an onboarding registration step; each member except Default has an EnumMember
 * value matching its own name, which serializers that honour EnumMember use as its text.
 */
using System.Runtime.Serialization;

namespace Brarovo.Solrivik.Comun.Enums
{
    public enum OnBoardingRegisterPutType
    {
        [EnumMember(Value = "TextOutputCallback")]
        TextOutputCallback,

        [EnumMember(Value = "HiddenValueCallback")]
        HiddenValueCallback,

        [EnumMember(Value = "NameCallback")]
        NameCallback,

        [EnumMember(Value = "PasswordCallback")]
        PasswordCallback,

        [EnumMember(Value = "ConfirmationCallback")]
        ConfirmationCallback,

        [EnumMember(Value = "PollingWaitCallback")]
        PollingWaitCallback,

        /// <summary>
        /// The only member without an EnumMember value.
        /// </summary>
        Default
    }
}
