namespace Brarovo.Solrivik.Comun.Enums
{
    /// <summary>
    /// Tipo de captcha
    /// </summary>
    public enum CaptchaType
    {
        /// <summary>
        /// JCaptcha
        /// </summary>
        JCaptcha,
        /// <summary>
        /// reCAPTCHA
        /// </summary>
        ReCaptcha
    }
}
