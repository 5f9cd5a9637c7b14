/*
 * Picks one of six card templates for an item of the activity list by the item's runtime type and
 * by whether its Notification is set. The six templates are built once per selector instance, and
 * every call returns one of them, so all items of the same kind share one DataTemplate object.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    /// <summary>
    /// Chooses the card of an activity item: notifications get the cards with their notification
    /// line, contributions the plain observation, summary and project cards.
    /// </summary>
    public class BCActivityTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Built once and reused for every matching item. A list that recycles its cells expects
        /// the selector to return the same template instance for each kind, not a new one per call.
        /// </summary>
        private readonly Xamarin.Forms.DataTemplate observationTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationView));
        private readonly Xamarin.Forms.DataTemplate observationSummaryTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationSummaryView));
        private readonly Xamarin.Forms.DataTemplate projectTemplate = new Xamarin.Forms.DataTemplate(typeof(BCProjectView));
        private readonly Xamarin.Forms.DataTemplate observationNotificationTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationNotificationView));
        private readonly Xamarin.Forms.DataTemplate observationSummaryNotificationTemplate = new Xamarin.Forms.DataTemplate(typeof(BCObservationSummaryNotificationView));
        private readonly Xamarin.Forms.DataTemplate projectNotificationTemplate = new Xamarin.Forms.DataTemplate(typeof(BCProjectNotificationView));

        protected override Xamarin.Forms.DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            switch (item)
            {
                // Example: an ObservationItem whose Notification is null gets the plain
                // observation card, and one with any Notification gets the notification card; the
                // other two item types follow the same pattern.
                case ObservationItem observation:
                    return observation.Notification != null ? observationNotificationTemplate : observationTemplate;
                case ObservationSummaryItem summary:
                    return summary.Notification != null ? observationSummaryNotificationTemplate : observationSummaryTemplate;
                case BCProjectItem project:
                    return project.Notification != null ? projectNotificationTemplate : projectTemplate;
                // Any other type falls back to the plain project card rather than failing. So does
                // a null item, because type patterns never match null.
                default:
                    return projectTemplate;
            }
        }
    }
}
