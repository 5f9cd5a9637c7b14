using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model {
  /// <summary>
  /// One answer to a ZCH comment: the same row as JoinLife's answers.
  /// </summary>
  public class ZCHAnswerItem : JoinLifeAnswerItem {

    public ZCHAnswerItem(ArticleAnswer answer,GecoUser gecoUser) : base(answer, gecoUser) {
    }
  }
}
