/*
 * Turns a service Feed into a bindable feed entry: counts, like state, first comment, media,
 * gallery layout, author, tags and the clickable and highlighted words shown with it. Both
 * constructors run Reload, which calls ReloadExceptClickableWords for the scalar and media state
 * and then rebuilds ClickableWords and RemarkableWords. Reloading reuses the existing child items
 * (image, video, thumbnail, author, first comment) through their own Reload where it can, so bound
 * views keep the same objects. Gallery layout is worked out once, when the gallery collection is
 * first filled, by GetGalleryType, which sets IsCarouselMix and HeightCarousel.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.Service.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace Brarovo.Solrivik.InStories.Model
{
	public class FeedItem : ObservableObject
	{
		#region Properties
		public const int HEIGHT_IMAGE_DEFAULT = 270;
		private string idFeed;
		private ThumbnailItem thumbnailItem;
		private ImageItem imageItem;
		private VideoItem videoItem;
		private bool hasVideo;
		private bool hasGallery;
		private int likes;
		private bool isLike;
		private string likeImage;
		private int comments;
		private string date;
		private DateTime? publishDate;
		private DateTime? createDate;
		private string comment;
		private int heightComments;
		private int heightMediaElement;
		private string defaultLanguage;
		private ObservableCollection<ClickableWord> clickableWords;
		private ObservableCollection<RemarkableWord> remarkableWords;
		private GecoUserItem author;
		private string titleContent;
		private bool allowAccess;
		private ObservableCollection<ImageItem> galleryImage;
		private ObservableCollection<Tag> tags;
		private TagItem firstTag;
		private bool hasFirstComment;
		private FeedCommentItem firstComment;
		public bool isCarouselMix;
		private string photoAuthor;

		/// <summary>
		/// False whenever no author has been loaded, so it never throws on a feed built only from
		/// an id.
		/// </summary>
		public bool IsOwner
		{
			get
			{
				return Author != null && Author.IsOwnUser;
			}
		}

		public string IdFeed
		{
			get => idFeed;
			set => SetProperty(ref idFeed, value);
		}

		public ThumbnailItem ThumbnailItem
		{
			get => thumbnailItem;
			set => SetProperty(ref thumbnailItem, value);
		}

		public ImageItem ImageItem
		{
			get => imageItem;
			set => SetProperty(ref imageItem, value);
		}

		public VideoItem VideoItem
		{
			get => videoItem;
			set => SetProperty(ref videoItem, value);
		}

		public bool HasVideo
		{
			get => hasVideo;
			set => SetProperty(ref hasVideo, value);
		}

		public bool HasGallery
		{
			get => hasGallery;
			set => SetProperty(ref hasGallery, value);
		}

		public int Likes
		{
			get => likes;
			set => SetProperty(ref likes, value);
		}

		public bool IsLike
		{
			get => isLike;
			set => SetProperty(ref isLike, value);
		}

		public string LikeImage
		{
			get => likeImage;
			set => SetProperty(ref likeImage, value);
		}

		public int Comments
		{
			get => comments;
			set => SetProperty(ref comments, value);
		}

		public string Date
		{
			get => date;
			set => SetProperty(ref date, value);
		}

		public DateTime? PublishDate
		{
			get => publishDate;
			set => SetProperty(ref publishDate, value);
		}

		public DateTime? CreateDate
		{
			get => createDate;
			set => SetProperty(ref createDate, value);
		}

		public string Comment
		{
			get => comment;
			set => SetProperty(ref comment, value);
		}

		public int HeightComments
		{
			get => heightComments;
			set => SetProperty(ref heightComments, value);
		}

		public int HeightMediaElement
		{
			get => heightMediaElement;
			set => SetProperty(ref heightMediaElement, value);
		}

		public string DefaultLanguage
		{
			get => defaultLanguage;
			set => SetProperty(ref defaultLanguage, value);
		}

		public ObservableCollection<ClickableWord> ClickableWords
		{
			get => clickableWords;
			set => SetProperty(ref clickableWords, value);
		}

		public ObservableCollection<RemarkableWord> RemarkableWords
		{
			get => remarkableWords;
			set => SetProperty(ref remarkableWords, value);
		}

		public GecoUserItem Author
		{
			get => author;
			set => SetProperty(ref author, value);
		}

		public string TitleContent
		{
			get => titleContent;
			set
			{
				SetProperty(ref titleContent, value);

			}
		}

		public bool AllowAccess
		{
			get => allowAccess;
			set => SetProperty(ref allowAccess, value);
		}

		public ObservableCollection<ImageItem> GalleryImage
		{
			get => galleryImage;
			set => SetProperty(ref galleryImage, value);
		}

		public ObservableCollection<Tag> Tags
		{
			get => tags;
			set => SetProperty(ref tags, value);
		}

		public TagItem FirstTag
		{
			get => firstTag;
			set => SetProperty(ref firstTag, value);
		}

		/// <summary>
		/// Reading this property has a side effect: when a followed tag exists and an author is
		/// set, it stores that tag in FirstTag before returning whether the author is being
		/// followed.
		/// </summary>
		public bool ShowHashtagInTitle
		{
			get
			{
				// Picks the first tag the user follows; a null Tags collection gives no tag and
				// the result is false.
				Tag tag = Tags?.FirstOrDefault(t => t.IsFollowed);

				if (tag == null || Author == null)
					return false;

				FirstTag = new TagItem(tag);
				return Author?.FollowingState == FollowerState.Following;
			}
		}

		public bool HasFirstComment
		{
			get => hasFirstComment;
			set => SetProperty(ref hasFirstComment, value);
		}

		/// <summary>
		/// Setting a new first comment also rebuilds RemarkableWords from it; a null value leaves
		/// RemarkableWords as they were.
		/// </summary>
		public FeedCommentItem FirstComment
		{
			get => firstComment;
			set
			{
				SetProperty(ref firstComment, value);
				FillRemarkableWords(value);
			}
		}

		public bool IsCarouselMix
		{
			get { return isCarouselMix; }
			set { SetProperty(ref isCarouselMix, value); }
		}
	
		/// <summary>
		/// Public field, not a notifying property, so changing it raises no change notification.
		/// </summary>
		public int HeightHeaderLikesComments = 64;
		/// <summary>
		/// Starts at the screen width read when the item is created; GetGalleryType may replace it
		/// for multi-image galleries.
		/// </summary>
		int heightCarousel = Globals.ScreenWidth;

		public int HeightCarousel
		{
			get { return heightCarousel; }
			set { SetProperty(ref heightCarousel, value); }
		}

        public string PhotoAuthor
        {
            get => photoAuthor;
            set => SetProperty(ref photoAuthor, value);
        }

		/// <summary>
		/// FeedPageItem sets this on the first item of its collection when that item has video.
		/// </summary>
		public bool PlayIsPending { get; internal set; }

        #endregion
        #region Constructors

        /// <summary>
        /// Builds a Feed holding only the id, so Reload runs with no content and AllowAccess ends
        /// up false.
        /// </summary>
        public FeedItem(string feedId) : this(new Feed { Id = feedId })
        {
        }
        #endregion

        public FeedItem(Feed feed)
        {
            Reload(feed);
        }

        /// <summary>
        /// A null feed leaves every property unchanged. The word lists are rebuilt after the rest
        /// so they see the reloaded state.
        /// </summary>
        public void Reload(Feed feed)
        {
            if (feed == null)
                return;

			ReloadExceptClickableWords(feed);

			FillClickableWords(feed);

			FillRemarkableWords(feed);
		}

		/// <summary>
		/// Updates everything but ClickableWords, so entries added through AddMentioned survive
		/// this call.
		/// </summary>
		public void ReloadExceptClickableWords(Feed feed)
		{

			if (feed == null)
				return;

			AllowAccess = feed.Content != null;
			IdFeed = feed.Id;
			Comment = feed.Content?.GetComment();
			Likes = feed.Likes;
			IsLike = feed.IsLike;
			Comments = feed.Comments;
			DefaultLanguage = feed.DefaultLanguage;
			CreateDate = feed.CreateDate;
			PublishDate = feed.PublishDate;
			// A null publish date falls back to the default DateTime before being formatted as
			// elapsed time.
			Date = feed.PublishDate.GetValueOrDefault().GetTimeSince(TimeSinceFormat.Standard);
			LikeImage = GetLikeImage(IsLike);
			// When either the current or the new first comment is missing, the property is
			// replaced, which also refreshes RemarkableWords through the setter; otherwise the
			// existing item is reloaded in place.
			FeedCommentItem feedCommentItem = feed.FeedComments != null && feed.FeedComments.Any() ? new FeedCommentItem(feed.FeedComments.FirstOrDefault()) : null;
			if (FirstComment == null || feedCommentItem == null)
				FirstComment = feedCommentItem;
			else
				FirstComment.Reload(feed.FeedComments?.FirstOrDefault());
			HasFirstComment = FirstComment != null;

			// An ImageItem is created only when the content has an image, but an existing one is
			// reloaded even with a null image.
			if (ImageItem == null && feed.Content?.GetImage() != null)
				ImageItem = new ImageItem(feed.Content?.GetImage());
			else if (ImageItem != null)
				ImageItem.Reload(feed.Content?.GetImage());

			// Publish dates before a fixed cutoff are flagged and passed to the video item; a null
			// date counts as before it.
			bool isOldBrowser = DateTime.Compare(feed.PublishDate.GetValueOrDefault(), new DateTime(2021, 1, 24)) < 0;

			if (VideoItem == null)
				VideoItem = new VideoItem(feed.Content?.GetVideo(), isOldBrowser);
			else
				VideoItem.Reload(feed.Content?.GetVideo(), isOldBrowser);

			// HasGallery is reset first and set again only when the content returns a gallery
			// list.
			HasGallery = false;
			List<Image> gallery = feed.Content?.GetGallery();

            if (GalleryImage == null)
                GalleryImage = new ObservableCollection<ImageItem>();

            if (gallery != null)
            {
                // The gallery items and layout are built only while the collection is empty; later
                // reloads keep the existing images.
                if (GalleryImage.Count == 0)
                {
                    GalleryImage = new ObservableCollection<ImageItem>();

                    foreach (Image m in gallery)
                    {
                        GalleryImage.Add(new ImageItem(m));
                    }

                    GetGalleryType();
                }

                // With a gallery, the main image becomes its first entry, overriding the single
                // image set above.
                ImageItem = GalleryImage.FirstOrDefault();
                HasGallery = true;
            }

            if (feed.Content != null)
                HasVideo = feed.Content.ShowVideo();

			if (Author == null)
				Author = new GecoUserItem(feed.Author);
			else
				Author.Reload(feed.Author);

			// Runs after the gallery and HasVideo are settled, so the thumbnail uses the final
			// image URL, falling back to the video URL, and the video type whenever HasVideo is
			// true.
			string thumbnail = ImageItem?.Url ?? VideoItem?.Url;
			if (ThumbnailItem == null)
				ThumbnailItem = new ThumbnailItem(thumbnail, HasVideo ? BaseMediaItem.MediaTypeEnum.Video : BaseMediaItem.MediaTypeEnum.Image);
			else
				ThumbnailItem.Reload(thumbnail, HasVideo ? BaseMediaItem.MediaTypeEnum.Video : BaseMediaItem.MediaTypeEnum.Image);

			TitleContent = feed.Content?.Title;
			// Tags must be assigned before ShowHashtagInTitle is read, since that getter searches
			// them.
			Tags = feed.Tags != null ? new ObservableCollection<Tag>(feed.Tags) : new ObservableCollection<Tag>();

            if (ShowHashtagInTitle)
                PhotoAuthor = "ic_hashtag.png";
            else if (Author != null)
                PhotoAuthor = Author.Photo;
        }

        public void AddMentioned(object mention)
        {
            ClickableWord clickableWord = null;
            if (mention is GecoUserItem item)
                clickableWord = new ClickableWord($"@{item.UserName}", item);
            else if (mention is TagItem tag)
                clickableWord = new ClickableWord($"#{tag.Name}", tag);

            if (clickableWord != null && !ContainUserMentioned(clickableWord))
                ClickableWords.Add(clickableWord);
        }

        /// <summary>
        /// Flips the like locally and moves the count by one: 10 likes becomes 11 on like and 9 on
        /// unlike.
        /// </summary>
        public void ChangeLike()
        {
            IsLike = !IsLike;
            LikeImage = GetLikeImage(isLike);
            Likes = IsLike ? Likes + 1 : Likes - 1;
        }

        private string GetLikeImage(bool isLiked)
        {
            if (isLiked)
                return "ic_like_red2.png";

            return "ic_likeZDT.png";
        }

        /// <summary>
        /// Tags come first, then notified users, each wrapped with the item that the word stands
        /// for.
        /// </summary>
        private void FillClickableWords(Feed feed)
        {
            ObservableCollection<ClickableWord> wordItems = new ObservableCollection<ClickableWord>();

            if (feed.Tags != null && feed.Tags.Any())
            {
                foreach (Tag tag in feed.Tags)
                {
					// A tag with a null name gets a null text rather than a hashtag prefix.
					wordItems.Add(new ClickableWord(tag.Name == null ? null : Brarovo.Solrivik.Comun.Utils.HashtagExtensions.AddHashtag(tag.Name), new TagItem(tag)));
				}
			}


			if (feed.NotifiedUsers != null && feed.NotifiedUsers.Any())
			{
				foreach (GecoUser gecoUser in feed.NotifiedUsers)
				{
					wordItems.Add(new ClickableWord($"@{gecoUser.UserName}", new GecoUserItem(gecoUser)));
				}
			}

            ClickableWords = new ObservableCollection<ClickableWord>(wordItems);
        }
        /// <summary>
        /// Always builds a FeedCommentItem from the first comment, or from null when there are
        /// none, and hands it to the overload below.
        /// </summary>
        private void FillRemarkableWords(Feed feed)
        {
            FillRemarkableWords(new FeedCommentItem(feed.FeedComments?.FirstOrDefault()));
        }

        /// <summary>
        /// Either a null comment item or one without an author leaves the existing RemarkableWords
        /// untouched; otherwise the list is replaced by the author's user name alone.
        /// </summary>
        private void FillRemarkableWords(FeedCommentItem feedCommentItem)
        {
            if (feedCommentItem == null)
                return;

            ObservableCollection<RemarkableWord> wordItems = new ObservableCollection<RemarkableWord>();
            GecoUserItem gecoUserItem = feedCommentItem.Author; 

            if (gecoUserItem == null)
                return;

            wordItems.Add(new RemarkableWord(gecoUserItem.UserName, gecoUserItem, true));

            RemarkableWords = new ObservableCollection<RemarkableWord>(wordItems);
        }

        private bool ContainUserMentioned(ClickableWord clickableWord)
        {
            foreach(ClickableWord auxClickableWord in ClickableWords)
            {
                if (auxClickableWord.Text == clickableWord.Text)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only galleries with more than one image are laid out; a single image keeps the default
        /// carousel height.
        /// </summary>
        private void GetGalleryType()
        {
            if (GalleryImage.IsNotNullOrEmpty() && GalleryImage.Count > 1)
            {
                // Uses just the images with real dimensions, unless none have them, in which case
                // all images are used.
                IList<ImageItem> galeryResizable = GalleryImage.All(m => !m.DimensionsReal) ? new List<ImageItem>(GalleryImage) : new List<ImageItem>(GalleryImage.Where(m => m.DimensionsReal));

                float min = galeryResizable.Min(m => m.Ratio);
                float mayorminRatio = galeryResizable.Max(m => m.Ratio) - min;

                // All portrait, for example ratios 0.5 and 0.9: the spread of 0.4 gives 40, which
                // is at least 20, so the carousel is mixed.
                if (galeryResizable.All(m => m.Ratio < 1))
                {
                    if (mayorminRatio * 100 >= 20)
                        IsCarouselMix = true;

                    HeightCarousel = galeryResizable.Max(m => m.Height);
                    // The tallest image sets the height, capped at half the screen height.
                    HeightCarousel = HeightCarousel > Globals.ScreenHeight * 0.5 ? (int)(Globals.ScreenHeight * 0.5) : HeightCarousel;
                    return;
                }
                else if (galeryResizable.All(m => m.Ratio >= 1))
                {
                    if (mayorminRatio * 100 >= 20)
                        IsCarouselMix = true;

                    // All landscape: the height is the smallest height among the images resized to
                    // the screen width.
                    HeightCarousel = galeryResizable.Min(m => (int)m.GetResizedHeight(Globals.ScreenWidth));
                    return;
                }
                else
                {
                    // A mix of portrait and landscape images is always treated as a mixed
                    // carousel.
                    IsCarouselMix = true;
                }
            }
        }
    }
}
