/*
 * Builds a bindable view model for one news article from either an Article or an ArticleSlr
 * service object, and every property except TitleContent raises a change notification through
 * SetProperty. Each constructor and each ArticleItemReload overload asks IsCorporativeArticle
 * whether the class type id matches the configured corporate news id. It then routes to the
 * corporate loader or the plain loader for that source type. All four loaders follow one flow:
 * copy ids and texts, HTML-decode titles and inlets, build image and video items, rewrite the
 * body, build links, then derive the like icon from the vote flag.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Model
{
    public class ArticleItem : ObservableObject
    {
        private string preTitle;

        public string PreTitle {
            get => this.preTitle;
            set => SetProperty(ref this.preTitle, value, nameof(PreTitle));
        }

        private string preTitleDetail;

        public string PreTitleDetail {
            get => this.preTitleDetail;
            set => SetProperty(ref this.preTitleDetail, value, nameof(PreTitleDetail));
        }

        private string title;

        public string Title {
            get => this.title;
            set => SetProperty(ref this.title, value, nameof(Title));
        }

        private string decodedTitle;

        public string DecodedTitle {
            get => this.decodedTitle;
            set => SetProperty(ref this.decodedTitle, value, nameof(DecodedTitle));
        }

        private string decodedTitleDetail;

        public string DecodedTitleDetail {
            get => this.decodedTitleDetail;
            set => SetProperty(ref this.decodedTitleDetail, value, nameof(DecodedTitleDetail));
        }

        /// <summary>
        /// A plain auto-property with no change notification, so bindings do not see a new value
        /// when a loader assigns it.
        /// </summary>
        public string TitleContent { get; set; }

        private string subtitle;

        public string Subtitle {
            get => this.subtitle;
            set => SetProperty(ref this.subtitle, value, nameof(Subtitle));
        }

        private string inlet;

        public string Inlet {
            get => this.inlet;
            set => SetProperty(ref this.inlet, value, nameof(Inlet));
        }

        private string decodedInlet;

        public string DecodedInlet {
            get => this.decodedInlet;
            set => SetProperty(ref this.decodedInlet, value, nameof(DecodedInlet));
        }

        private string decodedInletDetail;

        public string DecodedInletDetail {
            get => this.decodedInletDetail;
            set => SetProperty(ref this.decodedInletDetail, value, nameof(DecodedInletDetail));
        }

        private string date;

        public string Date {
            get => this.date;
            set => SetProperty(ref this.date, value, nameof(Date));
        }

        private string imgPreview;

        public string ImgPreview {
            get => this.imgPreview;
            set => SetProperty(ref this.imgPreview, value, nameof(ImgPreview));
        }

        private string imgPreviewDetail;

        public string ImgPreviewDetail {
            get => this.imgPreviewDetail;
            set => SetProperty(ref this.imgPreviewDetail, value, nameof(ImgPreviewDetail));
        }

        private long id;

        public long Id {
            get => this.id;
            set => SetProperty(ref this.id, value, nameof(Id));
        }

        private ObservableCollection<ArticleImageItem> images;

        public ObservableCollection<ArticleImageItem> Images {
            get => this.images;
            set => SetProperty(ref this.images, value, nameof(Images));
        }

        private ObservableCollection<ArticleBodyItem> corporativeNewsBody;

        public ObservableCollection<ArticleBodyItem> CorporativeNewsBody {
            get => this.corporativeNewsBody;
            set => SetProperty(ref this.corporativeNewsBody, value, nameof(CorporativeNewsBody));
        }

        private string body;

        public string Body {
            get => this.body;
            set => SetProperty(ref this.body, value, nameof(Body));
        }

        /// <summary>
        /// Starts true, so an item whose loader never ran reports a complex body; each loader
        /// replaces it with the result of HtmlUtils.IsHtmlComplex on the final body.
        /// </summary>
        private bool isBodyHtmlComplex = true;

        public bool IsBodyHtmlComplex {
            get => this.isBodyHtmlComplex;
            set => SetProperty(ref this.isBodyHtmlComplex, value, nameof(IsBodyHtmlComplex));
        }

        private bool comments;

        public bool Comments {
            get => this.comments;
            set => SetProperty(ref this.comments, value, nameof(Comments));
        }

        private long likes;

        public long Likes {
            get => this.likes;
            set => SetProperty(ref this.likes, value, nameof(Likes));
        }

        private string imgLike;

        public string ImgLike {
            get => this.imgLike;
            set => SetProperty(ref this.imgLike, value, nameof(ImgLike));
        }

        private string userImg;

        public string UserImg {
            get => this.userImg;
            set => SetProperty(ref this.userImg, value, nameof(UserImg));
        }

        private bool hasVoted;
        
        public bool HasVoted {
            get => this.hasVoted;
            set => SetProperty(ref this.hasVoted, value, nameof(HasVoted));
        }

        private long resourcePrimKey;

        public long ResourcePrimKey {
            get => this.resourcePrimKey;
            set => SetProperty(ref this.resourcePrimKey, value, nameof(ResourcePrimKey));
        }

        private ObservableCollection<ArticleLinks> links;

        public ObservableCollection<ArticleLinks> Links {
            get => this.links;
            set => SetProperty(ref this.links, value, nameof(Links));
        }

        private long numComments;

        public long NumComments {
            get => this.numComments;
            set => SetProperty(ref this.numComments, value, nameof(NumComments));
        }

        private string classTypeId;

        public string ClassTypeId {
            get => this.classTypeId;
            set => SetProperty(ref this.classTypeId, value, nameof(ClassTypeId));
        }

        private string titleRequired;

        public string TitleRequired {
            get => this.titleRequired;
            set => SetProperty(ref this.titleRequired, value, nameof(TitleRequired));
        }

        private string homeVideo;

        public string HomeVideo {
            get => this.homeVideo;
            set => SetProperty(ref this.homeVideo, value, nameof(HomeVideo));
        }

        private bool isCorporateArticle;

        public bool IsCorporateArticle {
            get => this.isCorporateArticle;
            set => SetProperty(ref this.isCorporateArticle, value, nameof(IsCorporateArticle));
        }

        /// <summary>
        /// Leaves every field at its default, so the item stays empty until setters or
        /// ArticleItemReload fill it.
        /// </summary>
        public ArticleItem() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Brarovo.Inet.Model.ArticleItem"/> class.
        /// Chequea si es o no un artículo corporativo
        /// </summary>
        /// <param name="article">Article.</param>
        public ArticleItem(Article article, User user = null) {
            // UserImg is set only when a user is given; with no user it stays null on a new item.
            if (user != null)
                UserImg = RouterUtils.GetUrlImageProfile(user.UrlFoto);
            // Si es de "tipo noticia corporativa" que sea la que se cargue
            if (IsCorporativeArticle(article?.ClassTypeId)) {
                // The null-conditional lets a null article reach the loaders, and each loader does
                // nothing for null, which yields an empty item instead of an exception.
                LoadCorporativeArticleProperties(article);
            } else {
                LoadArticleProperties(article);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Brarovo.Inet.Model.ArticleItem"/> class.
        /// Comprueba si es un artículo corporativo
        /// </summary>
        /// <param name="article">Article.</param>
        public ArticleItem(Article article) {
            // This overload checks the class type like the one taking a user, but leaves UserImg
            // unset.
            if (IsCorporativeArticle(article?.ClassTypeId)) {
                LoadCorporativeArticleProperties(article);
            } else {
                LoadArticleProperties(article);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Brarovo.Inet.Model.ArticleItem"/> class.
        /// Comprueba si es un artículo corporativo
        /// </summary>
        /// <param name="article">Article.</param>
        public ArticleItem(ArticleSlr article) {
            // Same routing as the Article overloads, but it picks the ArticleSlr loaders, which
            // read parallel route lists instead of image objects.
            if (IsCorporativeArticle(article?.ClassTypeId)) {
                LoadCorporativeArticleProperties(article);
            } else {
                LoadArticleProperties(article);
            }
        }

            /// <summary>
            /// Chequea si es o no un artículo corporativo
            /// </summary>
            /// <param name="article">Article.</param>
        public void ArticleItemReload(Article article, User user = null) {
            // Unlike the constructors, article.ClassTypeId is read directly, so the article must
            // not be null. Only fields the chosen loader assigns are overwritten. Reloading a
            // corporate item with a plain article therefore keeps PreTitle, ImgPreviewDetail and
            // CorporativeNewsBody, and a null user keeps the earlier UserImg.
            if (user != null)
                UserImg = RouterUtils.GetUrlImageProfile(user.UrlFoto);
            // Si es de "tipo noticia corporativa" que sea la que se cargue
            if (IsCorporativeArticle(article.ClassTypeId)) {
                LoadCorporativeArticleProperties(article);
            } else {
                LoadArticleProperties(article);
            }
        }

        /// <summary>
        /// Comprueba si es un artículo corporativo
        /// </summary>
        /// <param name="article">Article.</param>
        public void ArticleItemReload(ArticleSlr article) {
            // Si es de "tipo noticia corporativa" que sea la que se cargue
            if (IsCorporativeArticle(article.ClassTypeId)) {
                // This overload also requires a non-null article, because ClassTypeId is read
                // without a null check.
                LoadCorporativeArticleProperties(article);
            } else {
                LoadArticleProperties(article);
            }
        }

        /// <summary>
        /// Loads the properties of an INet article
        /// </summary>
        /// <param name="article">Article.</param>
        private void LoadArticleProperties(Article article) {
            if (article != null) {
                Id = article.Id;
                // Only a null Title falls back to TitleContent, so an empty Title is kept as it
                // is; the corporate loader falls back on empty as well. For example, Title null
                // and TitleContent "Q&amp;A" give Title "Q&amp;A" and DecodedTitle "Q&A".
                Title = article.Title != null ? article.Title : article.TitleContent;
                DecodedTitle = System.Net.WebUtility.HtmlDecode(Title);
                // A plain article has no separate detail title or lead, so the detail fields
                // mirror the decoded list values.
                DecodedTitleDetail = DecodedTitle;
                TitleContent = article.TitleContent;
                // A null subtitle becomes an empty string, so this loader never leaves Subtitle
                // null; the corporate loaders do not assign it.
                Subtitle = article.Subtitle != null ? article.Subtitle : string.Empty;
                Date = article.Date;
                Inlet = article.Inlet;
                DecodedInlet = System.Net.WebUtility.HtmlDecode(Inlet);
                DecodedInletDetail = DecodedInlet;
                ResourcePrimKey = article.ResourcerPrimKey;
                NumComments = article.NumberComents;
                TitleRequired = article.TitleRequired;
                ClassTypeId = article.ClassTypeId;

                // Count() on a null list yields a lifted null, and null > 0 is false, so a missing
                // image list skips this block without throwing.
                if (article.GroupImageDetail?.Count() > 0) {
                    var imagePath = article.GroupImageDetail[0].ImgDetailRoute ?? string.Empty;
                    // The preview is replaced only when the current preview URI does not already
                    // contain the raw path. On a reload with the same first image, the existing
                    // ImgPreview is kept.
                    if (ImgPreview == null || !ImgPreview.Contains(imagePath)) {
                        ImgPreview = RouterUtils.GetUriFromPath(imagePath);
                    }
                }

                // A fresh collection on each load, so a reload replaces the old items instead of
                // appending to them.
                Images = new ObservableCollection<ArticleImageItem>();
                if (article.GroupImageDetail != null) {
                    foreach (var img in article.GroupImageDetail) {
                        // Still images are created with the video flag false and no video route.
                        Images.Add(new ArticleImageItem(RouterUtils.GetUriFromPath(img.ImgDetailRoute), false, null));
                    }
                }
                // load video
                if (article.VideoList.IsNotNullOrEmpty()) {
                    // HomeVideo takes the route of the first video; FirstOrDefault cannot return
                    // null here because the list was just checked to be non-empty.
                    HomeVideo = article.VideoList.FirstOrDefault().VideoRoute;
                    foreach (var video in article.VideoList) {
                        // Video items go after the still images, with ImgRoute as the thumbnail
                        // and the flag true. Two images and one video give three items, and the
                        // last one is the video.
                        Images.Add(new ArticleImageItem(RouterUtils.GetUriFromPath(video.ImgRoute), true, video.VideoRoute));
                    }
                }

                // The body is rewritten by ReplaceUrlsContent first. On iOS a second pass runs on
                // that rewritten text, so swapping the two calls changes the input each one sees.
                Body = RouterUtils.ReplaceUrlsContent(article.Body);
                if (Device.RuntimePlatform == Device.iOS)
                    Body = RouterUtils.InsertAutheticationUrlsContent(Body);
                // Computed after the iOS pass, so the flag reflects the body that will actually be
                // shown.
                IsBodyHtmlComplex = HtmlUtils.IsHtmlComplex(Body);
                Comments = article.Coments;

                // A new collection holding the same ArticleLinks objects as the source list; a
                // null or empty source leaves it empty rather than null.
                Links = new ObservableCollection<ArticleLinks>();
                if (article.ArticleLinks.IsNotNullOrEmpty()) {
                    foreach (var item in article.ArticleLinks) {
                        Links.Add(item);
                    }
                }

                HasVoted = article.HaVotado;
                Likes = article.TotalScore;
                // Must follow the HasVoted assignment, because the icon name is derived from it:
                // voted gives the red icon, otherwise the plain one.
                ImgLike = HasVoted ? "ic_like_red.png" : "ic_like.png";
            }
        }

        /// <summary>
        /// Loads the properties of an corparative article
        /// </summary>
        /// <param name="article">Article.</param>
        private void LoadCorporativeArticleProperties(Article article) {
            if (article != null) {
                // Only the corporate loaders assign this flag. The plain loaders leave it as it
                // was, so on a new item it stays false for plain articles.
                IsCorporateArticle = true;
                Id = article.Id;
                TitleContent = article.TitleContent;
                // List and detail titles prefer opposite sources. With Title "A" and TitleDetail
                // "B", Title is "A" and DecodedTitleDetail is "B". With Title empty, both resolve
                // to "B".
                Title = !string.IsNullOrEmpty(article.Title) ? article.Title : article.TitleDetail;
                DecodedTitle = System.Net.WebUtility.HtmlDecode(Title);
                DecodedTitleDetail = System.Net.WebUtility.HtmlDecode(!string.IsNullOrEmpty(article.TitleDetail) ? article.TitleDetail : article.Title);
                // Pre-titles use the same crossed preference: the list value prefers PreTitleList,
                // and the detail value prefers PreTitleDetail, each falling back to the other.
                PreTitle = System.Net.WebUtility.HtmlDecode(!string.IsNullOrEmpty(article.PreTitleList) ? article.PreTitleList : article.PreTitleDetail);
                PreTitleDetail = System.Net.WebUtility.HtmlDecode(!string.IsNullOrEmpty(article.PreTitleDetail) ? article.PreTitleDetail : article.PreTitleList);
                // The raw Inlet is kept undecoded for list use. The decoded detail lead below
                // prefers LeadDetail, while this one prefers Inlet.
                Inlet = !string.IsNullOrEmpty(article.Inlet) ? article.Inlet : article.LeadDetail;
                DecodedInlet = System.Net.WebUtility.HtmlDecode(Inlet);
                DecodedInletDetail = System.Net.WebUtility.HtmlDecode(!string.IsNullOrEmpty(article.LeadDetail) ? article.LeadDetail : article.Inlet);
                Date = article.Date;
                ResourcePrimKey = article.ResourcerPrimKey;
                NumComments = article.NumberComents;
                TitleRequired = article.TitleRequired;
                ClassTypeId = article.ClassTypeId;

                // CorporativeNewsBody is rebuilt only when GroupDetail has entries; otherwise it
                // keeps its previous value, which is null on a new item.
                if (article.GroupDetail?.Count() > 0) {
                    CorporativeNewsBody = new ObservableCollection<ArticleBodyItem>();
                    // Each group becomes one ArticleBodyItem that pairs its body text with its own
                    // images, keeping the source order of groups and images.
                    foreach (GroupBody body in article.GroupDetail) {
                        var groupImagesDetail = new ObservableCollection<ArticleImageItem>();
                        if (body.GroupImageDetail != null) {
                            foreach (var img in body.GroupImageDetail) {
                                groupImagesDetail.Add(new ArticleImageItem(RouterUtils.GetUriFromPath(img.ImgDetailRoute), false, null));
                            }
                        }
                        CorporativeNewsBody.Add(new ArticleBodyItem(body.Body_Group, groupImagesDetail));
                    }
                }

                // A null or empty HomeImage leaves ImgPreview unchanged. Unlike the plain loader,
                // this path overwrites the preview without checking whether it already contains
                // the path.
                var imgHome = article.HomeImage ?? string.Empty;
                if (!string.IsNullOrEmpty(imgHome)) {
                    ImgPreview = RouterUtils.GetUriFromPath(imgHome);
                }
                // Must run after ImgPreview is set, because an empty DetailImage makes the detail
                // image fall back to the list preview.
                ImgPreviewDetail = !string.IsNullOrEmpty(article.DetailImage) ? RouterUtils.GetUriFromPath(article.DetailImage) : ImgPreview;

                // These top-level detail images are kept apart from the per-group images built
                // into CorporativeNewsBody above.
                Images = new ObservableCollection<ArticleImageItem>();
                if (article.GroupImageDetail != null) {
                    foreach (var img in article.GroupImageDetail) {
                        Images.Add(new ArticleImageItem(RouterUtils.GetUriFromPath(img.ImgDetailRoute), false, null));
                    }
                }
                // load video
                if (article.VideoList.IsNotNullOrEmpty()) {
                    // As in the plain loader, the first video supplies HomeVideo, and every video
                    // is appended as a thumbnail item after the still images.
                    HomeVideo = article.VideoList.FirstOrDefault().VideoRoute;
                    foreach (var video in article.VideoList) {
                        Images.Add(new ArticleImageItem(RouterUtils.GetUriFromPath(video.ImgRoute), true, video.VideoRoute));
                    }
                }

                Body = RouterUtils.ReplaceUrlsContent(article.Body);
                if (Device.RuntimePlatform == Device.iOS)
                    Body = RouterUtils.InsertAutheticationUrlsContent(Body);
                IsBodyHtmlComplex = HtmlUtils.IsHtmlComplex(Body);
                Comments = article.Coments;

                Links = new ObservableCollection<ArticleLinks>();
                if (article.ArticleLinks.IsNotNullOrEmpty()) {
                    foreach (var item in article.ArticleLinks) {
                        Links.Add(item);
                    }
                }

                HasVoted = article.HaVotado;
                Likes = article.TotalScore;
                ImgLike = HasVoted ? "ic_like_red.png" : "ic_like.png";
            }
        }
        
        /// <summary>
        /// Loads the properties of a corporative article
        /// </summary>
        /// <param name="article">Article.</param>
        private void LoadCorporativeArticleProperties(ArticleSlr article) {
            // ArticleSlr carries flat string lists instead of nested objects, so this loader reads
            // only the first entry of each video list and builds no per-group body.
            if (article != null) {
                IsCorporateArticle = true;
                Id = article.Id;
                TitleContent = article.TitleContent;
                Title = !string.IsNullOrEmpty(article.Title) ? article.Title : article.TitleDetail;
                DecodedTitle = System.Net.WebUtility.HtmlDecode(Title);
                DecodedTitleDetail = System.Net.WebUtility.HtmlDecode(!string.IsNullOrEmpty(article.TitleDetail) ? article.TitleDetail : article.Title);
                PreTitle = System.Net.WebUtility.HtmlDecode(!string.IsNullOrEmpty(article.PreTitleList) ? article.PreTitleList : article.PreTitleDetail);
                PreTitleDetail = System.Net.WebUtility.HtmlDecode(!string.IsNullOrEmpty(article.PreTitleDetail) ? article.PreTitleDetail : article.PreTitleList);
                Inlet = !string.IsNullOrEmpty(article.Inlet) ? article.Inlet : article.LeadDetail;
                DecodedInlet = System.Net.WebUtility.HtmlDecode(Inlet);
                DecodedInletDetail = System.Net.WebUtility.HtmlDecode(!string.IsNullOrEmpty(article.LeadDetail) ? article.LeadDetail : article.Inlet);
                Date = article.Date;
                DecodedInlet = System.Net.WebUtility.HtmlDecode(Inlet);
                ResourcePrimKey = article.ResourcerPrimKey;
                NumComments = article.NumberComents;
                TitleRequired = article.TitleRequired;
                ClassTypeId = article.ClassTypeId;

                // Only HomeImage drives the preview here; ImgPreviewDetail is not assigned on this
                // path.
                var imgHome = article.HomeImage ?? string.Empty;
                if (!string.IsNullOrEmpty(imgHome)) {
                    ImgPreview = RouterUtils.GetUriFromPath(imgHome);
                }

                // Cleared on each load, so without video data the item ends up with no images at
                // all.
                Images = new ObservableCollection<ArticleImageItem>();
                // True when either VideoRoute or ImgVideoRoute exists, has entries and has a
                // non-empty first entry. For example, VideoRoute ["v.mp4"] with ImgVideoRoute null
                // passes and adds one video item with no thumbnail path.
                if (!(!article.VideoRoute.IsNotNullOrEmpty() || string.IsNullOrEmpty(article.VideoRoute[0])) || 
                    !(!article.ImgVideoRoute.IsNotNullOrEmpty() || string.IsNullOrEmpty(article.ImgVideoRoute[0]))) {
                    // load video
                    var imageVideoPath = article.ImgVideoRoute.IsNotNullOrEmpty() ? article.ImgVideoRoute[0] : "";
                    // Each path is taken from its own list only when that list has entries, so one
                    // list may be missing while the other drives the item.
                    var videoPath = article.VideoRoute.IsNotNullOrEmpty() ? article.VideoRoute[0] : "";
                    Images.Add(new ArticleImageItem(RouterUtils.GetUriFromPath(imageVideoPath), true, videoPath));
                }

                Body = RouterUtils.ReplaceUrlsContent(article.Body);
                if (Device.RuntimePlatform == Device.iOS)
                    Body = RouterUtils.InsertAutheticationUrlsContent(Body);
                IsBodyHtmlComplex = HtmlUtils.IsHtmlComplex(Body);
                Comments = article.Coments;

                Links = new ObservableCollection<ArticleLinks>();
                // Links are rebuilt by pairing two parallel lists, Related_links_Title and
                // Related_links_MobileLink, index by index.
                if (article.Related_links_Title.IsNotNullOrEmpty() || article.Related_links_MobileLink.IsNotNullOrEmpty()) {
                    // The loop runs to the length of the longer list. Three titles and two mobile
                    // links give three entries, and the third has MobileLink "".
                    var count = 0;
                    if (article.Related_links_Title != null && article.Related_links_Title.Count > count)
                        count = article.Related_links_Title.Count;
                    if (article.Related_links_MobileLink != null && article.Related_links_MobileLink.Count > count)
                        count = article.Related_links_MobileLink.Count;
                    for (int i = 0; i < count; i++) {
                        // ElementAtOrDefault returns null past the end of the shorter list, and
                        // the ?? turns that into an empty string so neither field is null.
                        var link = new ArticleLinks() {
                            Title = article.Related_links_Title?.ElementAtOrDefault(i) ?? "",
                            MobileLink = article.Related_links_MobileLink?.ElementAtOrDefault(i) ?? ""
                        };
                        Links.Add(link);
                    }
                }

                // The vote flag is set before ImgLike, which is derived from it.
                HasVoted = article.HaVotado;
                Likes = article.TotalScore;
                ImgLike = HasVoted ? "ic_like_red.png" : "ic_like.png";
            }
        }

        /// <summary>
        /// Loads the properties of a INet article
        /// </summary>
        /// <param name="article">Article.</param>
        private void LoadArticleProperties(ArticleSlr article) {
            if (article != null) {
                Id = article.Id;
                // Same fallback as the Article loader: only a null Title is replaced by
                // TitleContent.
                Title = article.Title != null ? article.Title : article.TitleContent;
                DecodedTitle = System.Net.WebUtility.HtmlDecode(Title);
                DecodedTitleDetail = DecodedTitle;
                TitleContent = article.TitleContent;
                Subtitle = article.Subtitle != null ? article.Subtitle : string.Empty;
                Date = article.Date;
                Inlet = article.Inlet;
                DecodedInlet = System.Net.WebUtility.HtmlDecode(Inlet);
                DecodedInletDetail = DecodedInlet;
                ResourcePrimKey = article.ResourcerPrimKey;
                NumComments = article.NumberComents;
                TitleRequired = article.TitleRequired;
                ClassTypeId = article.ClassTypeId;

                // The preview path comes from the first detail image route when that list has
                // entries, otherwise from the first video thumbnail route. A null first detail
                // entry becomes empty and does not fall back to the thumbnail.
                var imagePath = string.Empty;
                if (article.GroupImageDetail_ImgDetailRoute != null && article.GroupImageDetail_ImgDetailRoute.Count > 0) {
                    imagePath = article.GroupImageDetail_ImgDetailRoute[0] ?? "";
                } else if (string.IsNullOrEmpty(imagePath) && article.ImgVideoRoute != null && article.ImgVideoRoute.Count > 0) {
                    imagePath = article.ImgVideoRoute[0] ?? "";
                }
                // The same containment check as the Article loader, so a reload whose path is
                // already in the current preview keeps the existing ImgPreview.
                if (ImgPreview == null || !ImgPreview.Contains(imagePath)) {
                    ImgPreview = RouterUtils.GetUriFromPath(imagePath);
                }

                Images = new ObservableCollection<ArticleImageItem>();
                // Every detail route becomes a still image; at most one video item is appended
                // after them.
                if (article.GroupImageDetail_ImgDetailRoute != null) {
                    foreach (var img in article.GroupImageDetail_ImgDetailRoute) {
                        Images.Add(new ArticleImageItem(RouterUtils.GetUriFromPath(img), false, null));
                    }
                }
                if (!(!article.VideoRoute.IsNotNullOrEmpty() || string.IsNullOrEmpty(article.VideoRoute[0])) || 
                    !(!article.ImgVideoRoute.IsNotNullOrEmpty() || string.IsNullOrEmpty(article.ImgVideoRoute[0]))) {
                    // load video
                    var imageVideoPath = article.ImgVideoRoute.IsNotNullOrEmpty() ? article.ImgVideoRoute[0] : "";
                    var videoPath = article.VideoRoute.IsNotNullOrEmpty() ? article.VideoRoute[0] : "";
                    Images.Add(new ArticleImageItem(RouterUtils.GetUriFromPath(imageVideoPath), true, videoPath));
                }
                // Same body pipeline as the other loaders: the URL rewrite runs first, then the
                // iOS-only pass, then the complexity check on the result.
                Body = RouterUtils.ReplaceUrlsContent(article.Body);
                if (Device.RuntimePlatform == Device.iOS)
                    Body = RouterUtils.InsertAutheticationUrlsContent(Body);
                IsBodyHtmlComplex = HtmlUtils.IsHtmlComplex(Body);
                Comments = article.Coments;

                Links = new ObservableCollection<ArticleLinks>();
                // Identical pairing to the corporate ArticleSlr loader, so both produce the same
                // Links for the same route lists.
                if (article.Related_links_Title.IsNotNullOrEmpty() || article.Related_links_MobileLink.IsNotNullOrEmpty()) {
                    var count = 0;
                    if (article.Related_links_Title != null && article.Related_links_Title.Count > count)
                        count = article.Related_links_Title.Count;
                    if (article.Related_links_MobileLink != null && article.Related_links_MobileLink.Count > count)
                        count = article.Related_links_MobileLink.Count;
                    for (int i = 0; i < count; i++) {
                        var link = new ArticleLinks() {
                            Title = article.Related_links_Title?.ElementAtOrDefault(i) ?? "",
                            MobileLink = article.Related_links_MobileLink?.ElementAtOrDefault(i) ?? ""
                        };
                        Links.Add(link);
                    }
                }

                HasVoted = article.HaVotado;
                Likes = article.TotalScore;
                ImgLike = HasVoted ? "ic_like_red.png" : "ic_like.png";
            }
        }

        /// <summary>
        /// An article is corporate only when the News configuration holds the key
        /// classTypeIdCorpoNews and the id equals that value's ToString. The string == comparison
        /// is ordinal and case-sensitive, and when the key is missing every article loads as plain.
        /// </summary>
        private bool IsCorporativeArticle(string ClassTypeID) {
            return ConfigurationFacade.Configuration.News.ContainsKey("classTypeIdCorpoNews")
                   && ClassTypeID == ConfigurationFacade.Configuration.News["classTypeIdCorpoNews"].ToString();
        }
    }
}
