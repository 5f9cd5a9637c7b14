/*
 * Wraps a participation record from the service layer as a bindable Xamarin.Forms model. The
 * constructor hands off to ReloadBCParticipation, which copies fields, derives flags from the raw
 * status string, checks whether the content language differs from the device locale, formats the
 * end date and picks a frequency label. Property setters go through SetProperty so bound views are
 * notified of each change. Status is kept in its localized upper-case display form via GetStatus,
 * while CanParticipate and StatusIsOngoing are computed from the raw service value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Model.Participation;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using static Brarovo.Solrivik.BoostTheChange.Model.BCParticipationItem;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class BCParticipationItem : ObservableObject
    {
        //Consts
        public const string ENTITY = "PARTICIPATION";
        public const string TITLE_PATH = "title";
        public const string DESCRIPTION_PATH = "description";

        private string contentId;
        public string ContentId
        {
            get => this.contentId;
            set => this.SetProperty(ref this.contentId, value);
        }

        private string title;
        public string Title
        {
            get => this.title;
            set => this.SetProperty(ref this.title, value);
        }

        private string translatedTitle;
        public string TranslatedTitle
        {
            get => this.translatedTitle;
            set => this.SetProperty(ref this.translatedTitle, value);
        }

        private string description;
        public string Description
        {
            get => this.description;
            set => this.SetProperty(ref this.description, value);
        }

        private string translatedDescription;
        public string TranslatedDescription
        {
            get => this.translatedDescription;
            set => this.SetProperty(ref this.translatedDescription, value);
        }

        private string status;
        public string Status
        {
            get => this.status;
            // The setter stores the display text, not the raw code: "ONGOING" becomes the
            // upper-cased localized label, while "CREATED" or any unknown code is kept as given,
            // so Status cannot be compared with ParticipationStatus names afterwards.
            set => this.SetProperty(ref this.status, GetStatus(value));
        }

        private bool isLastItem;
        public bool IsLastItem
        {
            get => this.isLastItem;
            set => this.SetProperty(ref this.isLastItem, value);
        }

        private string deadline;
        public string Deadline
        {
            get => this.deadline;
            set => this.SetProperty(ref this.deadline, value);
        }

        private ObservableCollection<BCEvidenceItem> evidences;
        public ObservableCollection<BCEvidenceItem> Evidences
        {
            get => this.evidences;
            set => this.SetProperty(ref this.evidences, value);
        }

        /// <summary>
        /// Plain auto-property: starts true and, unlike the others, raises no change notification
        /// when set.
        /// </summary>
        public bool HasMoreItems { get; set; } = true;

        private bool translatable;
        public bool Translatable
        {
            get => this.translatable;
            set => this.SetProperty(ref this.translatable, value);
        }

        private List<BCSubcategory> categories;
        public List<BCSubcategory> Categories
        {
            get => this.categories;
            set => this.SetProperty(ref this.categories, value);
        }

        private string frequency;
        public string Frequency
        {
            get => this.frequency;
            set => this.SetProperty(ref this.frequency, value);
        }

        private bool canParticipate;
        public bool CanParticipate
        {
            get => this.canParticipate;
            set => this.SetProperty(ref this.canParticipate, value);
        }

        private bool statusIsOngoing;
        public bool StatusIsOngoing
        {
            get => this.statusIsOngoing;
            set => this.SetProperty(ref this.statusIsOngoing, value);
        }

        private bool uniqueParticipation;
        public bool UniqueParticipation
        {
            get => this.uniqueParticipation;
            set => this.SetProperty(ref this.uniqueParticipation, value);
        }

        private int totalEvidences;
        public int TotalEvidences
        {
            get => this.totalEvidences;
            set => this.SetProperty(ref this.totalEvidences, value);
        }

        public BCParticipationItem(BCParticipation participation, BCProjectItem project)
        {
            // The constructor reuses the reload path, so an existing item can also be refreshed in
            // place by calling ReloadBCParticipation with new data.
            this.ReloadBCParticipation(participation, project);
        }

        public void ReloadBCParticipation(BCParticipation participation, BCProjectItem project)
        {
            this.ContentId = participation.ContentId;
            this.Title = participation.Title;
            this.Description = participation.Description;
            this.Status = participation.Status;
            // Both flags compare participation.Status, the raw code, because this.Status already
            // holds the localized text; participation.Status must be non-null here since Equals is
            // called on it.
            this.CanParticipate = participation.Status.Equals(ParticipationStatus.PARTICIPATES.ToString());
            this.StatusIsOngoing = participation.Status.Equals(ParticipationStatus.ONGOING.ToString());
            this.Categories = participation.Categories;
            this.UniqueParticipation = participation.UniqueParticipation;

            if (!string.IsNullOrEmpty(participation.Language))
            {
                // Normalizes the locale to underscores, e.g. "en-US" becomes "en_US" and
                // splitLocale[0] is "en".
                string locale = LocalizeService.GetLocale().Replace('-', '_');
                string[] splitLocale = locale.Split('_');

                // Uses substring checks: with locale "en_US", Language "es" gives true, while "en"
                // or "en_GB" gives false because both contain "en". When Language is null or
                // empty, Translatable keeps its previous value.
                this.Translatable = !participation.Language.Contains(locale) && !participation.Language.Contains(splitLocale[0]);
            }

            // A null EndDate leaves Deadline unchanged; RoundtripKind keeps the UTC or offset kind
            // of the ISO string before it is reformatted as day/month/year.
            if (participation.EndDate != null)
            {
                var endDate = DateTime.Parse(participation.EndDate, null, System.Globalization.DateTimeStyles.RoundtripKind);
                this.Deadline = endDate.ToString("dd/MM/yyyy");
            }

            this.Frequency = participation.UniqueParticipation ? TextResources.bc_frequency_once : TextResources.bc_frequency_multiple;

            // Colour comes from the project's selected category when a project is given, otherwise
            // from the global category list, falling back to Transparent.
            Color cvColor = Color.Transparent;
            if (project != null)
            {
                cvColor = Color.FromHex(project.SelectedCategory.Color);
            }
            else
            {
                // Picks the first global category item whose parent subcategory id equals the
                // CategoryId of any of the participation's categories; FirstOrDefault yields null
                // when none match.
                var categoryPageItem = BCGlobals.CategoryPageItem.CategoryItems.FirstOrDefault(item => participation.Categories.Any(cat => cat.CategoryId == item.CategoryParent.SubCategoryId));
                // The null-conditional covers both no match and a match without a colour, leaving
                // Transparent in either case.
                if (categoryPageItem?.Color != null)
                {
                    cvColor = Color.FromHex(categoryPageItem.Color);
                }
            }
        }

        /// <summary>
        /// Member names match the raw status codes sent by the service, which the code compares
        /// through ToString.
        /// </summary>
        public enum ParticipationStatus
        {
            CREATED,
            ONGOING,
            PARTICIPATES,
            CLOSED
        }

        /// <summary>
        /// Maps the three known codes to upper-cased localized labels; CREATED, unknown codes and
        /// null fall through and are returned unchanged.
        /// </summary>
        public static string GetStatus(string value)
        {
            if (value == ParticipationStatus.ONGOING.ToString())
            {
                return TextResources.bc_participation_status_ongoing.ToUpper();
            }
            else if (value == ParticipationStatus.PARTICIPATES.ToString())
            {
                return TextResources.bc_participation_status_participates.ToUpper();
            }
            else if (value == ParticipationStatus.CLOSED.ToString())
            {
                return TextResources.bc_participation_status_closed.ToUpper();
            }

            return value;
        }
    }
}
