/*
 * Wraps a Solidarity record as bindable data: the constructor copies the record's fields into
 * properties, and each setter passes SetProperty a public constant holding the property's name, so
 * other code can refer to the same names.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model {
  public class SolidarityItem : ObservableObject {
    #region Properties
    private string title;
    /// <summary>
    /// SetProperty receives this constant rather than a name taken from the property itself, so
    /// renaming a property means updating its constant as well.
    /// </summary>
    public const string TitlePropertyName = "Title";
    public string Title {
      get {
        return this.title;
      }

      set {
        SetProperty(ref this.title, value, TitlePropertyName);
      }
    }

    private string subtitle;
    public const string SubtitlePropertyName = "Subtitle";
    public string Subtitle {
      get {
        return this.subtitle;
      }

      set {
        SetProperty(ref this.subtitle, value, SubtitlePropertyName);
      }
    }

    private string date;
    public const string DatePropertyName = "Date";
    public string Date {
      get {
        return this.date;
      }

      set {
        SetProperty(ref this.date, value, DatePropertyName);
      }
    }

    private string image;
    public const string ImagePropertyName = "Image";
    public string Image {
      get {
        return this.image;
      }

      set {
        SetProperty(ref this.image, value, ImagePropertyName);
      }
    }

    private long id;
    public const string IdPropertyName = "Id";
    public long Id {
      get {
        return this.id;
      }

      set {
        SetProperty(ref this.id, value, IdPropertyName);
      }
    }

    private string body;
    public const string BodyPropertyName = "Body";
    public string Body {
      get {
        return this.body;
      }

      set {
        SetProperty(ref this.body, value, BodyPropertyName);
      }
    }

    private bool comments;
    public const string CommentsPropertyName = "Comments";
    public bool Comments {
      get {
        return this.comments;
      }

      set {
        SetProperty(ref this.comments, value, CommentsPropertyName);
      }
    }

    private long likes;
    public const string LikesPropertyName = "Likes";
    public long Likes {
      get {
        return this.likes;
      }

      set {
        SetProperty(ref this.likes, value, LikesPropertyName);
      }
    }

    private string imgLike;
    public const string ImgLikePropertyName = "ImgLike";
    public string ImgLike {
      get {
        return this.imgLike;
      }

      set {
        SetProperty(ref this.imgLike, value, ImgLikePropertyName);
      }
    }

    private bool hasVoted;
    public const string HasVotedPropertyName = "HasVoted";
    public bool HasVoted {
      get {
        return this.hasVoted;
      }

      set {
        SetProperty(ref this.hasVoted, value, HasVotedPropertyName);
      }
    }

    /// <summary>
    /// Filled from the record's ResourcerPrimKey in LoadArticleProperties.
    /// </summary>
    private int resourcePrimKey;

    public const string ResourcePrimKeyPropertyName = "ResourcePrimKey";
    public int ResourcePrimKey {
      get {
        return resourcePrimKey;
      }

      set {
        SetProperty(ref this.resourcePrimKey, value, ResourcePrimKeyPropertyName);
      }
    }
    #endregion Properties
    #region Constructors

    /// <summary>
    /// A null record leaves every property at its default.
    /// </summary>
    public SolidarityItem(Solidarity article) {
      LoadArticleProperties(article);
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Updates propeties with the entered article
    /// </summary>
    /// <param name="solidarity">The new selected article</param>
    private void LoadArticleProperties(Solidarity solidarity) {
      // Likes, ImgLike and HasVoted are never set here and stay at their defaults (0, null, false)
      // until other code assigns them.
      if (solidarity != null) {
        Id = solidarity.Id;
        Title = solidarity.Title;
        Subtitle = solidarity.Subtitle;
        Date = solidarity.Date;
        ResourcePrimKey = solidarity.ResourcerPrimKey;
        // Image and Body are not copied as they are: the image path goes through
        // RouterUtils.GetUriFromPath and the body text through RouterUtils.ReplaceUrlsContent
        // before being stored.
        Image = RouterUtils.GetUriFromPath(solidarity.Image);
        Body = RouterUtils.ReplaceUrlsContent(solidarity.Body);
        Comments = solidarity.Coments;
      }
    }
    #endregion
  }
}
