/*
 * Holds one ZH article for its list and detail views, filled from an ArticleContent by Reload.
 * Top-level values come straight from the content. The texts, main image and video, gallery and
 * sections come from walking the content fields and switching on each field's path. Gallery and
 * section media are flattened from groups of nested fields into ZHMediaItem lists, with images and
 * videos told apart by the nested field's path. Reload can run again on the same item: it rebuilds
 * the gallery and sections, but only overwrites the texts and media whose paths appear.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model {
  public class ZHArticleItem : ObservableObject {

    #region Constants

    private const string IMAGE_PATH = "image";
    private const string VIDEO_PATH = "video";
    private const string TITLE_PATH = "title";
    private const string SUBTITLE_PATH = "subtitle";
    private const string DESCRIPTION_PATH = "description";
    private const string GALLERY_PATH = "gallery";
    private const string GALLERY_IMAGE_PATH = "gallery_image";
    private const string GALLERY_VIDEO_PATH = "gallery_video";
    private const string SECTION_PATH = "section";
    private const string SECTION_SUBTITLE_PATH = "subtitle";
    private const string SECTION_DESCRIPTION_PATH = "description";
    private const string SECTION_GALLERY_PATH = "gallery";
    private const string SECTION_GALLERY_IMAGE_PATH = "gallery_image";
    private const string SECTION_GALLERY_VIDEO_PATH = "gallery_video";

    #endregion

    #region Properties

    /// <summary>
    /// Comes from the content's own title, unlike Title, which comes from the "title" field.
    /// </summary>
    public string TitleContent { get; private set; }

    /// <summary>
    /// The structure the article was written with; the list view models open the new detail
    /// layout when it is zh.newArticleStructureId.
    /// </summary>
    public string StructureId { get; private set; }

    private string idArticle;
    public string IdArticle {
      get {
        return idArticle;
      }
      set {
        SetProperty(ref idArticle, value);
      }
    }

    private string title;
    public string Title {
      get {
        return title;
      }
      set {
        SetProperty(ref title, value);
      }
    }

    private string subtitle;
    public string Subtitle {
      get {
        return subtitle;
      }
      set {
        SetProperty(ref subtitle, value);
      }
    }

    private string description;
    public string Description {
      get {
        return description;
      }
      set {
        SetProperty(ref description, value);
      }
    }

    private ZHMediaItem imageMediaItem;
    public ZHMediaItem ImageMediaItem {
      get {
        return imageMediaItem;
      }
      set {
        SetProperty(ref imageMediaItem, value);
      }
    }

    private ZHMediaItem videoMediaItem;
    public ZHMediaItem VideoMediaItem {
      get {
        return videoMediaItem;
      }
      set {
        SetProperty(ref videoMediaItem, value);
      }
    }

    /// <summary>
    /// Prefers the video when both exist, while ListingImage below prefers the image.
    /// </summary>
    public ZHMediaItem MainMediaItem {
      get {
        return VideoMediaItem ?? ImageMediaItem;
      }
    }

    /// <summary>
    /// Falls back to the video item's ImageUrl, so a video-only article still has a listing image.
    /// </summary>
    public string ListingImage {
      get {
        return ImageMediaItem?.ImageUrl ?? VideoMediaItem?.ImageUrl;
      }
    }

    private string date;
    public string Date {
      get {
        return date;
      }
      set {
        SetProperty(ref date, value);
      }
    }

    private bool allowsComments;
    public bool AllowsComments {
      get {
        return allowsComments;
      }
      set {
        SetProperty(ref allowsComments, value);
      }
    }

    private int countComments;
    public int CountComments {
      get {
        return countComments;
      }
      set {
        SetProperty(ref countComments, value);
      }
    }

    private bool allowsLikes;
    public bool AllowsLikes {
      get {
        return allowsLikes;
      }
      set {
        SetProperty(ref allowsLikes, value);
      }
    }

    private int countLikes;
    public int CountLikes {
      get {
        return countLikes;
      }
      set {
        SetProperty(ref countLikes, value);
      }
    }

    private bool iLike;
    public bool ILike {
      get {
        return iLike;
      }
      set {
        SetProperty(ref iLike, value);
      }
    }

    /// <summary>
    /// Replaced by a new list on each Reload and filled in field order.
    /// </summary>
    private IList<ZHMediaItem> galleryMediaItems;
    public IList<ZHMediaItem> GalleryMediaItems {
      get {
        return galleryMediaItems;
      }
      set {
        SetProperty(ref galleryMediaItems, value);
      }
    }

    /// <summary>
    /// Holds the content's own list, not a copy.
    /// </summary>
    private IList<string> categoriesId;
    public IList<string> CategoriesId {
      get {
        return categoriesId;
      }
      set {
        SetProperty(ref categoriesId, value);
      }
    }

    private ObservableCollection<ZHArticleSectionItem> sections;
    public ObservableCollection<ZHArticleSectionItem> Sections {
      get {
        return sections;
      }
      set {
        SetProperty(ref sections, value);
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Only delegates to Reload, so a null content leaves an item whose lists are null.
    /// </summary>
    public ZHArticleItem(ArticleContent content) {
      Reload(content);
    }

    public void Reload(ArticleContent content) {
      // A null content changes nothing and keeps whatever an earlier load set.
      if (content == null) {
        return;
      }
      IdArticle = content.ContentId;
      StructureId = content.StructureId;
      // GetDateTimeString gets "/" as the separator.
      Date = content.PublishDate.GetDateTimeString("/");
      TitleContent = content.Content?.Title;
      AllowsComments = content.AllowsComments;
      CountComments = content.CountComments;
      AllowsLikes = content.AllowsLikes;
      CountLikes = content.CountLikes;
      ILike = content.ILike;
      CategoriesId = content.CategoriesId;
      // Gallery and sections start empty on every load, so media from earlier content do not pile
      // up.
      GalleryMediaItems = new List<ZHMediaItem>();
      Sections = new ObservableCollection<ZHArticleSectionItem>();
      // Without fields, the texts and media stay null on a first load and the lists stay empty.
      if (content.Content?.ContentFields != null) {
        foreach (var field in content.Content.ContentFields) {
          // Paths are matched case-sensitively and unknown paths are ignored. A repeated image,
          // video or text path overwrites the earlier value, while repeated gallery or section
          // fields add to the lists.
          switch (field?.Path) {
            case IMAGE_PATH: {
                // Only the first media's url is used; with no media, a null url is handed to the
                // factory.
                ImageMediaItem = ZHMediaItem.CreateZHImageMediaItem(field?.Media?.FirstOrDefault()?.Url);
                break;
              }
            case VIDEO_PATH: {
                VideoMediaItem = ZHMediaItem.CreateZHVideoMediaItem(field?.Media?.FirstOrDefault()?.Url);
                break;
              }
            case TITLE_PATH: {
                Title = field?.Value?.FirstOrDefault();
                break;
              }
            case SUBTITLE_PATH: {
                Subtitle = field?.Value?.FirstOrDefault();
                break;
              }
            case DESCRIPTION_PATH: {
                Description = field?.Value?.FirstOrDefault();
                break;
              }
            // A gallery field's ContentFields is a list of groups. The groups are flattened so
            // each nested field is read in order, skipping null groups and null media.
            case GALLERY_PATH: {
                if (field?.ContentFields != null) {
                  foreach (var galleryField in field.ContentFields.Where((c) => c != null).SelectMany((c) => c)) {
                    foreach (var media in (galleryField?.Media ?? Enumerable.Empty<Media>()).Where((m) => m != null)) {
                      ZHMediaItem mediaItem = null;
                      // A nested field with any path other than gallery_image or gallery_video
                      // produces no item. A nested image field with three media yields three
                      // items.
                      if (galleryField?.Path == GALLERY_IMAGE_PATH) {
                        mediaItem = ZHMediaItem.CreateZHImageMediaItem(media.Url);
                      } else if (galleryField?.Path == GALLERY_VIDEO_PATH) {
                        mediaItem = ZHMediaItem.CreateZHVideoMediaItem(media.Url);
                      }
                      if (mediaItem != null) {
                        GalleryMediaItems.Add(mediaItem);
                      }
                    }
                  }
                }
                break;
              }
            // Each group in the field's ContentFields is one section. A group with none of the
            // looked-up paths still adds an empty section.
            case SECTION_PATH: {
                if (field?.ContentFields != null) {
                  foreach (var section in field?.ContentFields) {
                    // The values are looked up by the paths shown here and passed to the section
                    // constructor in this order, so keep any change to the pairing consistent with
                    // ZHArticleSectionItem.
                    var descriptionSectionField = section?.FirstOrDefault((i) => i?.Path == SUBTITLE_PATH);
                    string description = descriptionSectionField?.Value?.FirstOrDefault();
                    var subtitleSectionField = section?.FirstOrDefault((i) => i?.Path == DESCRIPTION_PATH);
                    string subtitle = subtitleSectionField?.Value?.FirstOrDefault();
                    IList<ZHMediaItem> medias = new List<ZHMediaItem>();
                    // Within a section only the first field with the gallery path is read, and its
                    // media are collected the same way as the top-level gallery.
                    var gallerySectionField = section?.FirstOrDefault((i) => i?.Path == GALLERY_PATH);
                    if (gallerySectionField?.ContentFields != null) {
                      foreach (var galleryField in gallerySectionField.ContentFields.Where((c) => c != null).SelectMany((c) => c)) {
                        foreach (var media in (galleryField?.Media ?? Enumerable.Empty<Media>()).Where((m) => m != null)) {
                          ZHMediaItem mediaItem = null;
                          if (galleryField?.Path == SECTION_GALLERY_IMAGE_PATH) {
                            mediaItem = ZHMediaItem.CreateZHImageMediaItem(media.Url);
                          } else if (galleryField?.Path == SECTION_GALLERY_VIDEO_PATH) {
                            mediaItem = ZHMediaItem.CreateZHVideoMediaItem(media.Url);
                          }
                          if (mediaItem != null) {
                            medias.Add(mediaItem);
                          }
                        }
                      }
                    }
                    // Sections keep the order of their groups.
                    Sections.Add(new ZHArticleSectionItem(description, subtitle, medias));
                  }
                }
                break;
              }
          }
        }
      }
    }
    #endregion
  }
}
