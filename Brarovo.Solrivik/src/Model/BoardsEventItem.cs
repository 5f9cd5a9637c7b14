/*
 * Extends the board item with event details read from an article: the upper-cased publish date,
 * plus description, event date, title, place and schedule, each matched by its content field path.
 * The base constructor runs the base Reload first, and then this constructor runs FillProperties
 * on the same content. The public Reload keeps the same order: base fields first, then event
 * fields. Fields missing from new content keep whatever the earlier load set.
 */
using System;
using System.Globalization;
using System.Linq;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class BoardsEventItem : BoardsItem
    {
        /// <summary>
        /// These strings are compared exactly, including case, against each ContentField.Path in
        /// FillProperties. A field matching none of them is ignored here, though the base class may
        /// still read its title or image paths.
        /// </summary>
        private const String DESCRIPTION_PATH = "description";
        private const String EVENT_DATE_PATH = "eventDate";
        private const String EVENT_TITLE_PATH = "eventTitle";
        private const String EVENT_PLACE_PATH = "eventPlace";
        private const String EVENT_SCHEDULE_PATH = "eventSchedule";

        private String description = null;
        private String date = null;
        private String eventDate = null;
        private String eventTitle = null;
        private String eventPlace = null;
        private String eventSchedule = null;

        public String Description
        {
            get
            {
                return this.description;
            }
            private set
            {
                this.SetProperty(ref this.description, value);
            }
        }

        public String Date
        {
            get
            {
                return this.date;
            }
            private set
            {
                this.SetProperty(ref this.date, value);
            }
        }

        public String EventDate
        {
            get
            {
                return this.eventDate;
            }
            private set
            {
                this.SetProperty(ref this.eventDate, value);
            }
        }

        public String EventTitle
        {
            get
            {
                return this.eventTitle;
            }
            private set
            {
                this.SetProperty(ref this.eventTitle, value);
            }
        }

        public String EventPlace
        {
            get
            {
                return this.eventPlace;
            }
            private set
            {
                this.SetProperty(ref this.eventPlace, value);
            }
        }

        public String EventSchedule
        {
            get
            {
                return this.eventSchedule;
            }
            private set
            {
                this.SetProperty(ref this.eventSchedule, value);
            }
        }

        /// <summary>
        /// Unlike Reload, this constructor has no null check. The base constructor returns early on
        /// null, but FillProperties then reads PublishDate, so boardContent must be non-null.
        /// </summary>
        public BoardsEventItem(ArticleContent boardContent) : base(boardContent)
        {
            this.FillProperties(boardContent);
        }

        /// <summary>
        /// Hides the protected base Reload with a public one. A null argument leaves every property
        /// unchanged; otherwise base fields are refreshed before event fields.
        /// </summary>
        public void Reload(ArticleContent boardContent)
        {
            if (boardContent == null)
            {
                return;
            }

            base.Reload(boardContent);

            this.FillProperties(boardContent);
        }

        private void FillProperties(ArticleContent boardContent)
        {
            // Fecha
            this.Date = boardContent.PublishDate.ToNameMonthDayNumberCommaYear().ToUpper();

            // Content
            if (boardContent.Content?.ContentFields != null)
            {
                // The publish date above is overwritten on every fill, while this loop sets only
                // the properties whose path appears. When paths repeat, the last matching field
                // wins, and each text property takes only the first entry of the field's value
                // list.
                foreach (ContentField contentField in boardContent.Content.ContentFields)
                {
                    switch (contentField?.Path)
                    {
                        case DESCRIPTION_PATH:
                            this.Description = contentField?.Value?.FirstOrDefault();
                            break;

                        case EVENT_DATE_PATH:
                            // The first value is parsed with the invariant culture. A missing,
                            // empty or unparsable value skips the assignment, so EventDate stays
                            // null on the first load or keeps its earlier text on reload.
                            if (DateTime.TryParse(contentField?.Value?.FirstOrDefault(), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime eventDate))
                            {
                                this.EventDate = eventDate.ToAbbreviatedUpperDayPointDayNumberLineBreakAbbreviatedMonth();
                            }
                            break;

                        case EVENT_TITLE_PATH:
                            this.EventTitle = contentField?.Value?.FirstOrDefault();
                            break;

                        case EVENT_PLACE_PATH:
                            this.EventPlace = contentField?.Value?.FirstOrDefault();
                            break;

                        case EVENT_SCHEDULE_PATH:
                            this.EventSchedule = contentField?.Value?.FirstOrDefault();
                            break;

                        default:
                            break;
                    }
                }
            }
        }
    }
}
