using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model {
  /// <summary>
  /// One answer to a ZDT comment: the same row as JoinLife's answers.
  /// </summary>
  public class ZDTAnswerItem : JoinLifeAnswerItem {

    public ZDTAnswerItem(ArticleAnswer answer,GecoUser gecoUser) : base(answer, gecoUser) {
    }
  }
}
