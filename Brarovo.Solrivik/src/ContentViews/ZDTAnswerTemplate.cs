namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// The answer row of the ZDT comments: JoinLifeAnswerTemplate, whose layout and handlers it shares.
    /// </summary>
    public class ZDTAnswerTemplate : JoinLifeAnswerTemplate
    {
    }
}
