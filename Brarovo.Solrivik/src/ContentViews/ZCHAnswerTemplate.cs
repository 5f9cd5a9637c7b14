namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// The answer row of the ZCH comments: JoinLifeAnswerTemplate, whose layout and handlers it shares.
    /// </summary>
    public class ZCHAnswerTemplate : JoinLifeAnswerTemplate
    {
    }
}
