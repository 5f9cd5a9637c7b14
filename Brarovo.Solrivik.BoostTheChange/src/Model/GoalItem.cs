/*
 * Holds one goal as bindable state (title, enumerated title, icon address, category and checked
 * flag), with every setter going through SetProperty inherited from ObservableObject. One
 * constructor copies an existing GoalItem field by field. The other builds the item from a BCGoal
 * service object by taking its first category and then reading the goal's content fields by path.
 */
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class GoalItem : ObservableObject
    {

        private const string TITLE = "title";
        private const string ICON = "icon";

        private string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private string enumeratedTitle;
        public string EnumeratedTitle
        {
            get { return enumeratedTitle; }
            set { SetProperty(ref enumeratedTitle, value); }
        }

        private string goalIcon;

        public string GoalIcon
        {
            get { return goalIcon; }
            set { SetProperty(ref goalIcon, value); }
        }

        private Category category;
        public Category Category
        {
            get { return category; }
            set { SetProperty(ref category, value); }
        }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }

        /// <summary>
        /// Category is copied by reference, so the copy and the source share one Category object
        /// and a change to its fields shows in both.
        /// </summary>
        public GoalItem(GoalItem goal)
        {
            Title = goal.Title;
            EnumeratedTitle = goal.EnumeratedTitle;
            GoalIcon = goal.GoalIcon;
            Category = goal.Category;
            IsChecked = goal.IsChecked;
        }
        /// <summary>
        /// EnumeratedTitle and IsChecked are not set here, so they stay null and false.
        /// </summary>
        public GoalItem(BCGoal goal)
        {
            // Only the first category is used. If the list is empty, Category stays null.
            if (goal.Categories.FirstOrDefault() != null)
            {
                Category = new Category();
                Category.CategoryId = goal.Categories.First().CategoryId;
                Category.CategoryName = goal.Categories.First().CategoryName;
                Category.Priority = goal.Categories.First().Priority;
            }

            // Fields whose Path matches neither constant are skipped. If a path appears twice, the
            // later field overwrites the earlier value.
            foreach (var contentField in goal.Content.ContentFields)
            {
                switch (contentField.Path)
                {
                    case TITLE:
                        // A missing or empty Value list leaves Title null.
                        Title = contentField.Value?.FirstOrDefault();
                        break;
                    case ICON:
                        var media = contentField.Media?.FirstOrDefault();
                        // The media type is Gif only when the first media version's MIME type
                        // equals the GIF type; otherwise it is Image. The stored icon is the
                        // Medium value of the resulting thumbnail.
                        this.GoalIcon = new ThumbnailItem((media?.Url).GetGraphQLUrlImage(), media?.MediaVersions?.FirstOrDefault()?.MimeType == MimeType.GetMimeTypeGif() ? BaseMediaItem.MediaTypeEnum.Gif : BaseMediaItem.MediaTypeEnum.Image).Medium;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
