namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// The answer row of the ZCH comments on Android: JoinLifeAnswerTemplate, whose layout and handlers it shares.
    /// </summary>
    public class ZCHAnswerTemplateForAndroid : JoinLifeAnswerTemplate
    {
    }
}
