/*
 * A Xamarin.Forms card that shows an observation item. When its binding context becomes an
 * ObservationBaseItem, it copies the item's notification, category, button and tag list into
 * bindable properties and sets whether the notification element is shown. Tap handlers confirm
 * with an alert before sending a delete message through MessagingCenter or running
 * RemoveTagItemCommand on the button's tag. Other handlers toggle a related-tags panel and fetch
 * or clear a translated title and description. The private flags canDelete and isTranslating
 * ignore repeated taps while a one-second timer or a translation request is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public partial class BCObservationBaseView : ContentView
    {
        /// <summary>
        /// Resolved from DependencyService once per instance when the field is initialized, and
        /// used only by TranslateObservationTapped.
        /// </summary>
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();
        /// <summary>
        /// Cleared after each delete tap and set back by a one-shot timer one second later, so taps
        /// inside that window show no alert.
        /// </summary>
        private bool canDelete = true;
        private bool isTranslating;

        /*
	    * -------------------------------------------Observation Category Item-------------------------------------------
	    */

        public static readonly BindableProperty CategoryItemProperty = BindableProperty.Create(
            nameof(CategoryItem),
            typeof(BCCategoryItem),
            typeof(BCObservationBaseView));

        public BCCategoryItem CategoryItem
        {
            get => (BCCategoryItem)GetValue(CategoryItemProperty);
            set => SetValue(CategoryItemProperty, value);
        }

        /*
	    * -------------------------------------------Button Item-------------------------------------------
	    */

        public static readonly BindableProperty ButtonItemProperty = BindableProperty.Create(
            nameof(ButtonItem),
            typeof(ButtonItem),
            typeof(BCObservationBaseView));

        public virtual ButtonItem ButtonItem
        {
            get => (ButtonItem)GetValue(ButtonItemProperty);
            set => SetValue(ButtonItemProperty, value);
        }

        /*
        * -------------------------------------------Tag Items-------------------------------------------
        */

        public static readonly BindableProperty TagItemsProperty = BindableProperty.Create(
              propertyName: "TagItems",
              returnType: typeof(List<TagItem>),
              declaringType: typeof(BCObservationBaseView),
              validateValue: (bindable, value) =>
              {
                  // A null value or a value of any other type fails this check, so the property
                  // keeps only non-null tag lists.
                  return value is List<TagItem> && value != null;
              });

        public List<TagItem> TagItems
        {
            get
            {
                return (List<TagItem>)GetValue(TagItemsProperty);
            }
            set
            {
                SetValue(TagItemsProperty, value);
            }
        }

        public static readonly BindableProperty RemoveTagItemCommandProperty =
            BindableProperty.Create(
                nameof(RemoveTagItemCommand),
                typeof(ICommand),
                typeof(BCObservationBaseView),
                default(ICommand));

        public ICommand RemoveTagItemCommand
        {
            get => (ICommand)GetValue(RemoveTagItemCommandProperty);
            set => SetValue(RemoveTagItemCommandProperty, value);
        }

        public BCObservationBaseView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context or a context of any other type leaves all of the properties as they
            // were.
            if (!(BindingContext is ObservationBaseItem observationBaseItem))
                return;

            SetValue(BCListedNotification.NotificationItemProperty, observationBaseItem.Notification);
            // The notification element is shown only when a notification exists and its
            // NotificationType is set.
            NotificationItem.IsVisible = observationBaseItem.Notification != null && observationBaseItem.Notification.NotificationType != null;

            SetValue(CategoryItemProperty, observationBaseItem.SelectedCategory);
            SetValue(ButtonItemProperty, observationBaseItem.ButtonItem);
            // An item whose TagItems is null does not replace the current list.
            if (observationBaseItem.TagItems != null)
                SetValue(TagItemsProperty, observationBaseItem.TagItems);
        }

        /// <summary>
        /// Asks for confirmation and, only on "yes", broadcasts the bound item as the sender of the
        /// delete message; subscribers receive that item.
        /// </summary>
        async void DeleteTapped(object sender, System.EventArgs e)
        {
            if (canDelete)
            {
                ObservationBaseItem observationItem = BindingContext as ObservationBaseItem;
                bool acceptedAnswer = await Application.Current.MainPage.DisplayAlert(
                    "BC_OBSERVATION_ALERT_TITLE".FromLocal(),
                    "BC_OBSERVATION_ALERT_MESSAGE".FromLocal(),
                    "BC_ALERT_YES".FromLocal(),
                    "BC_ALERT_NO".FromLocal());

                if (acceptedAnswer)
                    MessagingCenter.Send(observationItem, MessagingCenterMessage.BOOST_THE_CHANGE_DELETE);
            }

            // This runs only after the alert has been answered, so the one-second window starts
            // then; a tap during the window also reaches this line and starts another timer.
            canDelete = false;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                canDelete = true;
                // Returning false stops the timer after its first tick, so the flag is restored
                // once.
                return false;
            });
        }

        /// <summary>
        /// Works as a toggle: if a translated title is already shown, it clears it to show the
        /// original text again; otherwise it requests translations of Title and Description in the
        /// app language.
        /// </summary>
        async void TranslateObservationTapped(object sender, System.EventArgs e)
        {
            if (isTranslating)
                return;

            try
            {
                isTranslating = true;

                var observationItem = BindingContext as ObservationBaseItem;
                if (observationItem?.TranslatedTitle != null)
                {
                    observationItem.TranslatedTitle = null;
                    return;
                }

                // The locale separator is changed for the request, e.g. "es-ES" becomes "es_ES".
                string appLanguage = Comun.Services.LocalizeService.GetLocale().Replace('-', '_');
                var request = new BCTranslateRequest(
                    observationItem.ContentId,
                    appLanguage,
                    new[] { nameof(observationItem.Title), nameof(observationItem.Description) });

                // The raw service result is wrapped together with the language so that
                // TranslatedList can be read from it.
                var translationItem = new BCTranslationItem(await translateService.GetTranslationAsync(request), appLanguage);

                if (translationItem?.TranslatedList != null)
                {
                    observationItem.TranslatedTitle = translationItem.TranslatedList.FirstOrDefault();
                    // The first entry becomes the title and the last becomes the description. The
                    // description stays null when the last entry equals the untranslated Title;
                    // with a single-entry list, that one entry is both first and last.
                    observationItem.TranslatedObservation = translationItem.TranslatedList.LastOrDefault() == observationItem.Title ? null : translationItem.TranslatedList.LastOrDefault();
                }
            }
            catch (Exception)
            {
                // A failed request leaves the card showing the text it already had.
            }
            finally
            {
                // Keeps the flag set for half a second after every outcome, including the
                // toggle-off return and failures, so a quick double tap cannot undo the result at
                // once.
                await Task.Delay(500);
                isTranslating = false;
            }
        }

        /// <summary>
        /// Acts only when ButtonItem wraps a TagItem that the command accepts, and then runs the
        /// command with that tag after the user confirms.
        /// </summary>
        async void MainTagTapped(object sender, System.EventArgs e)
        {
            if (ButtonItem != null && ButtonItem.Item is TagItem tagItem && RemoveTagItemCommand.CanExecute(tagItem))
            {
                bool answer = await Application.Current.MainPage.DisplayAlert(
                    "BC_DELETE_TAG_TITLE".FromLocal(),
                    "BC_DELETE_TAG_SUBTITLE".FromLocal(),
                    "BC_CONTINUE_DELETE_TAG".FromLocal(),
                    "BC_CANCEL_DELETE_TAG".FromLocal());
                if (answer)
                    RemoveTagItemCommand.Execute(tagItem);
            }
        }

        /// <summary>
        /// The panel toggles only when there are tags. The label is flipped by comparing its
        /// current text with the localized strings, and with an empty list it is always reset to
        /// the expand text, e.g. two taps on an empty list leave it reading "expand".
        /// </summary>
        void TagViewTapped(object sender, System.EventArgs e)
        {
            if (TagItems.Count > 0)
                TagRelatedPanel.IsVisible = !TagRelatedPanel.IsVisible;

            if (SwitchTagItem.Text == "BC_EXPAND_RELATED_TAGS_ACTION".FromLocal())
                SwitchTagItem.Text = "BC_HIDE_RELATED_TAGS_ACTION".FromLocal();
            else
                SwitchTagItem.Text = "BC_EXPAND_RELATED_TAGS_ACTION".FromLocal();

            if (TagItems.Count == 0)
                SwitchTagItem.Text = "BC_EXPAND_RELATED_TAGS_ACTION".FromLocal();
        }

        /// <summary>
        /// Copies the measured size of LoadingStackLayout into the size requested by TagViewXaml
        /// each time the size changes.
        /// </summary>
        void TagItemXaml_SizeChanged(object sender, EventArgs e)
        {
            TagViewXaml.HeightRequest = LoadingStackLayout.Height;
            TagViewXaml.WidthRequest = LoadingStackLayout.Width;
        }

    }
}
