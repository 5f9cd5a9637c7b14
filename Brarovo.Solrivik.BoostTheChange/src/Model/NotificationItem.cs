/*
 * Builds a bindable notification entry from a type string and a content id. The constructor maps
 * the string onto a BCNotificationType value, a localized title and one Show flag set to true,
 * which views can use to pick what to display. Every property setter goes through the inherited
 * SetProperty. An unrecognized type string keeps only the content id, with Title null, every flag
 * false and NotificationType at the enum's default value.
 */
using System;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class NotificationItem : ObservableObject
    {
        /// <summary>
        /// These are the exact strings the constructor's switch compares against; the match is
        /// case-sensitive, so "project" falls through to the default branch.
        /// </summary>
        const string PROJECT_TYPE = "PROJECT";
        const string SUMMARY_TYPE = "SUMMARY";
        const string PRIORITY_TYPE = "PRIORITY";
        const string OFFICIAL_RESPONSE_TYPE = "OFFICIAL_RESPONSE";
        const string OBSERVATION_TYPE = "OBSERVATION";
        const string IDEA_TYPE = "IDEA";
        const string PARTICIPATION_TYPE = "PARTICIPATION";

        /// <summary>
        /// Holds the localized heading chosen in the constructor; PROJECT sets it to an empty
        /// string, while an unmatched type leaves it null.
        /// </summary>
        String title;
        public String Title
        {
            get
            {
                return title;
            }
            set
            {
                SetProperty(ref title, value);
            }
        }

        /// <summary>
        /// Enum form of the incoming type string, so consumers can branch on it without comparing
        /// strings again.
        /// </summary>
        BCNotificationType notificationType;
        public BCNotificationType NotificationType
        {
            get
            {
                return notificationType;
            }
            set
            {
                SetProperty(ref notificationType, value);
            }
        }

        String contentId;
        public String ContentId
        {
            get
            {
                return contentId;
            }
            set
            {
                SetProperty(ref contentId, value);
            }
        }

        /// <summary>
        /// The seven Show flags are independent: the constructor turns on only the one matching the
        /// type, but setting another later does not clear the first.
        /// </summary>
        bool showSummary;
        public bool ShowSummary
        {
            get
            {
                return showSummary;
            }
            set
            {
                SetProperty(ref showSummary, value);
            }
        }
        bool showPriority;
        public bool ShowPriority
        {
            get
            {
                return showPriority;
            }
            set
            {
                SetProperty(ref showPriority, value);
            }
        }
        bool showNewObservation;
        public bool ShowNewObservation
        {
            get
            {
                return showNewObservation;
            }
            set
            {
                SetProperty(ref showNewObservation, value);
            }
        }
        bool showNewIdea;
        public bool ShowNewIdea
        {
            get
            {
                return showNewIdea;
            }
            set
            {
                SetProperty(ref showNewIdea, value);
            }
        }
        bool showOficialResponse;
        public bool ShowOficialResponse
        {
            get
            {
                return showOficialResponse;
            }
            set
            {
                SetProperty(ref showOficialResponse, value);
            }
        }
        bool showProject;
        public bool ShowProject
        {
            get
            {
                return showProject;
            }
            set
            {
                SetProperty(ref showProject, value);
            }
        }
        bool showParticipation;
        public bool ShowParticipation
        {
            get
            {
                return showParticipation;
            }
            set
            {
                SetProperty(ref showParticipation, value);
            }
        }

        /// <summary>
        /// HasGroup matters only for IDEA, where it selects between the group and single titles;
        /// the parameter named NotificationType hides the property of the same name inside this
        /// body.
        /// </summary>
        public NotificationItem(string NotificationType, String newContentId, bool HasGroup = false)
        {
            // Assigned before the switch, so the id is kept even when the type string matches no
            // case.
            ContentId = newContentId;
            switch (NotificationType)
            {
                case PROJECT_TYPE:
                    Title = string.Empty;
                    ShowProject = true;
                    // The this qualifier is required, because without it the name refers to the
                    // string parameter and the enum value could not be assigned to it.
                    this.NotificationType = BCNotificationType.Project;
                    break;
                case SUMMARY_TYPE:
                    Title = TextResources.bc_new_summary;
                    ShowSummary = true;
                    this.NotificationType = BCNotificationType.Summary;
                    break;
                case PRIORITY_TYPE:
                    Title = TextResources.bc_new_priority;
                    ShowPriority = true;
                    this.NotificationType = BCNotificationType.Priority;
                    break;
                case OFFICIAL_RESPONSE_TYPE:
                    ShowOficialResponse = true;
                    Title = TextResources.bc_new_official_response;
                    this.NotificationType = BCNotificationType.OficialResponse;
                    break;
                case OBSERVATION_TYPE:
                    ShowNewObservation = true;
                    Title = TextResources.bc_new_observation;
                    this.NotificationType = BCNotificationType.NewObservation;
                    break;
                case IDEA_TYPE:
                    ShowNewIdea = true;
                    // For example, IDEA with HasGroup true gives bc_new_idea_group, and with the
                    // default false it gives bc_new_idea_single.
                    Title = HasGroup ? TextResources.bc_new_idea_group : TextResources.bc_new_idea_single;
                    this.NotificationType = BCNotificationType.NewIdea;
                    break;
                case PARTICIPATION_TYPE:
                    Title = TextResources.bc_project_need_participation;
                    ShowParticipation = true;
                    this.NotificationType = BCNotificationType.Participation;
                    break;
                // Unknown types are ignored silently: no exception is thrown and the item is left
                // with no title and no visible section.
                default:
                    break;
            }
        }
    }
}
