/*
 * Builds one observation category for display from a content of the category structure, or copies
 * an existing one. The content's first category supplies CategoryParent and the subcategory list;
 * content fields, matched by path, fill the texts, colours and images; a missing title falls back
 * to a category name. Copies get their own subcategory collection but share CategoryParent with
 * the source.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// One observation category as configured in the category structure: its texts, colours and
    /// images, the category behind it (CategoryParent) and its subcategories. Colours are hex
    /// strings.
    /// </summary>
    public class CategoryItem : ObservableObject
    {
        /// <summary>
        /// Paths are matched exactly and case-sensitively in the constructor's switch; fields with
        /// any other path are ignored.
        /// </summary>
        public const string TITLE_PATH = "title";
        public const string COLOR_PATH = "color";
        public const string BACKGROUND_COLOR_PATH = "backgroundColor";
        public const string BACKGROUND_COLOR_SUMMARY_PATH = "backgroundColorSummary";
        public const string POPUP_IMAGE_PATH = "popupImage";
        public const string FILLED_IMAGE_PATH = "filledImage";
        public const string BORDER_IMAGE_PATH = "borderImage";
        public const string PREVIEW_IMAGE_PATH = "previewImage";
        public const string CUTOUT_IMAGE_PATH = "cutoutImage";

        private string contentId;
        private string title;
        private string color;
        private string backgroundColor;
        private string backgroundColorSummary;
        private string popUpImage;
        private string filledImage;
        private string borderImage;
        private string previewImage;
        private string cutoutImage;
        /// <summary>
        /// The configured category itself; ObservationBaseItem finds a content's category item by
        /// comparing its categories with this item's SubCategoryId.
        /// </summary>
        private SubCategoryItem categoryParent;
        private ObservableCollection<SubCategoryItem> subCategoryItems;
        private bool selected;

        public string ContentId
        {
            get { return contentId; }
            set { SetProperty(ref contentId, value); }
        }

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public string Color
        {
            get { return color; }
            set { SetProperty(ref color, value); }
        }

        public string BackgroundColor
        {
            get { return backgroundColor; }
            set { SetProperty(ref backgroundColor, value); }
        }

        public string BackgroundColorSummary
        {
            get { return backgroundColorSummary; }
            set { SetProperty(ref backgroundColorSummary, value); }
        }

        public string PopUpImage
        {
            get { return popUpImage; }
            set { SetProperty(ref popUpImage, value); }
        }

        public string FilledImage
        {
            get { return filledImage; }
            set { SetProperty(ref filledImage, value); }
        }

        public string BorderImage
        {
            get { return borderImage; }
            set { SetProperty(ref borderImage, value); }
        }

        public string PreviewImage
        {
            get { return previewImage; }
            set { SetProperty(ref previewImage, value); }
        }

        public string CutoutImage
        {
            get { return cutoutImage; }
            set { SetProperty(ref cutoutImage, value); }
        }

        public SubCategoryItem CategoryParent
        {
            get { return categoryParent; }
            set { SetProperty(ref categoryParent, value); }
        }

        public ObservableCollection<SubCategoryItem> SubCategoryItems
        {
            get { return subCategoryItems; }
            set { SetProperty(ref subCategoryItems, value); }
        }

        public bool Selected
        {
            get { return selected; }
            set { SetProperty(ref selected, value); }
        }

        /// <summary>
        /// Leaves every property null, SubCategoryItems included, unlike the other constructors,
        /// which always set a collection.
        /// </summary>
        public CategoryItem()
        {
        }

        /// <summary>
        /// From one content of the category structure. Its first category is the category it
        /// configures; that category's subcategories are the ones offered for it.
        /// </summary>
        public CategoryItem(ObservationCategory category)
        {
            // category must not be null: it is dereferenced here. CategoryPageItem filters nulls
            // before calling.
            ContentId = category.ContentId;

            // Only the first category is read; any further ones are ignored. Without categories
            // CategoryParent stays null and SubCategoryItems becomes an empty collection.
            var parent = category.Categories?.FirstOrDefault();
            if (parent != null)
            {
                CategoryParent = new SubCategoryItem(parent);
            }
            // Each subcategory is given the parent's CategoryId so it knows which category it
            // belongs under.
            SubCategoryItems = new ObservableCollection<SubCategoryItem>(
                parent?.Subcategories?.Select(subcategory => new SubCategoryItem(subcategory, parent.CategoryId)) ?? Enumerable.Empty<SubCategoryItem>());

            // A null content or field list skips the loop. If a path appears twice, the later
            // field overwrites the earlier value.
            foreach (ContentField field in category.Content?.ContentFields ?? Enumerable.Empty<ContentField>())
            {
                // A null field or path matches no case and is skipped.
                switch (field?.Path)
                {
                    case TITLE_PATH:
                        // Only the first value is taken; a field without values gives null.
                        Title = field.Value?.FirstOrDefault();
                        break;
                    case COLOR_PATH:
                        Color = field.Value?.FirstOrDefault();
                        break;
                    case BACKGROUND_COLOR_PATH:
                        BackgroundColor = field.Value?.FirstOrDefault();
                        break;
                    case BACKGROUND_COLOR_SUMMARY_PATH:
                        BackgroundColorSummary = field.Value?.FirstOrDefault();
                        break;
                    case POPUP_IMAGE_PATH:
                        // Image fields go through GetImageUrl, so missing media gives null instead
                        // of an address.
                        PopUpImage = GetImageUrl(field);
                        break;
                    case FILLED_IMAGE_PATH:
                        FilledImage = GetImageUrl(field);
                        break;
                    case BORDER_IMAGE_PATH:
                        BorderImage = GetImageUrl(field);
                        break;
                    case PREVIEW_IMAGE_PATH:
                        PreviewImage = GetImageUrl(field);
                        break;
                    case CUTOUT_IMAGE_PATH:
                        CutoutImage = GetImageUrl(field);
                        break;
                }
            }

            // Without a configured title the category's own name is shown.
            if (string.IsNullOrEmpty(Title))
            {
                // Example: no "title" field and a first category named "Safety" gives Title
                // "Safety". If that name is null, or there is no first category, the content's own
                // Name is used.
                Title = CategoryParent?.Name ?? category.Name;
            }
        }

        /// <summary>
        /// Copy with its own subcategory items, so selecting chips on a copy leaves the original
        /// untouched.
        /// </summary>
        public CategoryItem(CategoryItem item)
        {
            ContentId = item.ContentId;
            Title = item.Title;
            Color = item.Color;
            BackgroundColor = item.BackgroundColor;
            BackgroundColorSummary = item.BackgroundColorSummary;
            PopUpImage = item.PopUpImage;
            FilledImage = item.FilledImage;
            BorderImage = item.BorderImage;
            PreviewImage = item.PreviewImage;
            CutoutImage = item.CutoutImage;
            // Shared reference: a change to CategoryParent through the copy shows in the original
            // too.
            CategoryParent = item.CategoryParent;
            // New SubCategoryItem instances are built from the originals, so the copy has its own
            // collection; a null source collection gives an empty one.
            SubCategoryItems = new ObservableCollection<SubCategoryItem>(item.SubCategoryItems?.Select(subcategory => new SubCategoryItem(subcategory)) ?? Enumerable.Empty<SubCategoryItem>());
            Selected = item.Selected;
        }

        private static string GetImageUrl(ContentField field)
        {
            // Only the first media entry counts; a null or empty URL returns null without calling
            // GetGraphQLUrlImage.
            string url = field.Media?.FirstOrDefault()?.Url;
            return string.IsNullOrEmpty(url) ? null : url.GetGraphQLUrlImage();
        }
    }
}
