/*
 * Backs a modal form that sets when an activity happens. The activity either happens once, between
 * a start and an end date-time, or as weekly entries that each hold one weekday and an hour range.
 * The second constructor restores an existing ActivityRecurrence and entry list into the bindable
 * fields, and the commands do the rest: picking a mode or a day flips the boolean flags, Add
 * validates and appends SerializeClone of the edited recurrence to RecurrenceDates, and Apply
 * checks again, then hands the result to the caller's callback and hides the modal.
 * ActivityRecurrence is shared state that SetActivityRecurrence rewrites from the fields before
 * each add or apply. Validation results are kept in boolean flags that the view reads as errors
 * when false.
 */
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    /// <summary>
    /// View model gestionar publicar actividad recurrente
    /// </summary>
    public class WSPublishActivityRecurrenceViewModel : WSBaseViewModel
    {
        private readonly Logger Log = LoggerFactory.GetLogger(typeof(WSPublishActivityRecurrenceViewModel));

        /// <summary>
        /// Starts true so a new form opens in punctual mode, matching the isPunctual item that the
        /// constructor selects by default.
        /// </summary>
        private bool isPunctualActivity = true;
        public bool IsPunctualActivity
        {
            get => isPunctualActivity;
            set => SetProperty(ref isPunctualActivity, value);
        }
        private bool isRecurrentActivity;
        public bool IsRecurrentActivity
        {
            get => isRecurrentActivity;
            set => SetProperty(ref isRecurrentActivity, value);
        }
        /// <summary>
        /// These error flags start true, so no error shows until ValidateData or Apply sets one to
        /// false.
        /// </summary>
        private bool isWeekDaysValid = true;
        public bool IsWeekDaysValid
        {
            get => isWeekDaysValid;
            set => SetProperty(ref isWeekDaysValid, value);
        }
        private bool isWeekDaysNoRepeated = true;
        public bool IsWeekDaysNoRepeated
        {
            get => isWeekDaysNoRepeated;
            set => SetProperty(ref isWeekDaysNoRepeated, value);
        }

        private bool daysInRange = true;
        public bool DaysInRange
        {
            get => daysInRange;
            set => SetProperty(ref daysInRange, value);
        }

        private DateTime startDate = DateTime.Today;
        public DateTime StartDate { get => startDate; set => SetProperty(ref startDate, value); }
        private DateTime endDate = DateTime.Today;
        public DateTime EndDate { get => endDate; set => SetProperty(ref endDate, value); }
        private TimeSpan startHour;
        public TimeSpan StartHour { get => startHour; set => SetProperty(ref startHour, value); }
        private TimeSpan endHour;
        public TimeSpan EndHour { get => endHour; set => SetProperty(ref endHour, value); }

        private bool isEndHourValid = true;
        public bool IsEndHourValid
        {
            get => isEndHourValid;
            set => SetProperty(ref isEndHourValid, value);
        }
        /// <summary>
        /// Unlike the other flags this one starts false. ValidateData sets it true and nothing here
        /// sets it false again, and ResetErrors leaves it alone.
        /// </summary>
        private bool isEndDateValid;
        public bool IsEndDateValid
        {
            get => isEndDateValid;
            set => SetProperty(ref isEndDateValid, value);
        }
        private string endDateErrorText;
        public string EndDateErrorText { get => endDateErrorText; set => SetProperty(ref endDateErrorText, value); }

        private bool isEndHourRecurrentValid = true;
        public bool IsEndHourRecurrentValid
        {
            get => isEndHourRecurrentValid;
            set => SetProperty(ref isEndHourRecurrentValid, value);
        }

        /// <summary>
        /// The seven day flags mirror the Days picker. DaySelectedCommandHandler keeps only one of
        /// them true at a time, and SetActivityRecurrence turns the true one into a WeekDayKey.
        /// </summary>
        private bool isMonday;
        public bool IsMonday
        {
            get => isMonday;
            set => SetProperty(ref isMonday, value);
        }
        private bool isTuesday;
        public bool IsTuesday
        {
            get => isTuesday;
            set => SetProperty(ref isTuesday, value);
        }
        private bool isWednesday;
        public bool IsWednesday
        {
            get => isWednesday;
            set => SetProperty(ref isWednesday, value);
        }
        private bool isThursday;
        public bool IsThursday
        {
            get => isThursday;
            set => SetProperty(ref isThursday, value);
        }
        private bool isFriday;
        public bool IsFriday
        {
            get => isFriday;
            set => SetProperty(ref isFriday, value);
        }
        private bool isSaturday;
        public bool IsSaturday
        {
            get => isSaturday;
            set => SetProperty(ref isSaturday, value);
        }
        private bool isSunday;
        public bool IsSunday
        {
            get => isSunday;
            set => SetProperty(ref isSunday, value);
        }

        private RangeEnabledObservableCollection<WSPickerItem> recurrences;
        public RangeEnabledObservableCollection<WSPickerItem> Recurrences
        {
            get => recurrences;
            set => SetProperty(ref recurrences, value);
        }
        private WSPickerItem recurrenceSelected;
        public WSPickerItem RecurrenceSelected
        {
            get => recurrenceSelected;
            set => SetProperty(ref recurrenceSelected, value);
        }
        private RangeEnabledObservableCollection<WSPickerItem> days;
        public RangeEnabledObservableCollection<WSPickerItem> Days
        {
            get => days;
            set => SetProperty(ref days, value);
        }
        private WSPickerItem daySelected;
        public WSPickerItem DaySelected
        {
            get => daySelected;
            set => SetProperty(ref daySelected, value);
        }

        /// <summary>
        /// Weekly entries built by Add and ordered by WeekDayIndex. It can be null when the caller
        /// passed none, until the first Add creates it.
        /// </summary>
        private ObservableCollection<ActivityRecurrence> recurrenceDates;
        public ObservableCollection<ActivityRecurrence> RecurrenceDates
        {
            get => recurrenceDates;
            set => SetProperty(ref recurrenceDates, value);
        }

        /// <summary>
        /// Height the view gives the entry list, recomputed from the entry count each time an entry
        /// is added or deleted.
        /// </summary>
        private int recurrentDaysHeightRequest;
        public int RecurrentDaysHeightRequest
        {
            get => recurrentDaysHeightRequest;
            set => SetProperty(ref recurrentDaysHeightRequest, value);
        }
        /// <summary>
        /// Per-row height used in both height formulas, where one extra row is also counted for the
        /// list header.
        /// </summary>
        private int recurrentDaysRowHeight = 30;
        public int RecurrentDaysRowHeight
        {
            get => recurrentDaysRowHeight;
            set => SetProperty(ref recurrentDaysRowHeight, value);
        }

        /// <summary>
        /// Callback supplied by the opener. Apply calls it with the edited ActivityRecurrence, plus
        /// the entry list in recurrent mode or null in punctual mode.
        /// </summary>
        readonly Action<ActivityRecurrence, ObservableCollection<ActivityRecurrence>> recurrenceAction;

        #region Properties

        public INavigation ParentNavigation { get; }
        public ActivityRecurrence ActivityRecurrence { get; set; }

        /// <summary>
        /// Its bottom value of 10 is added to the list height after an Add.
        /// </summary>
        public Thickness ListViewHeaderMargin => new Thickness(0, 0, 0, 10);
        #endregion

        #region Commands
        public ICommand OnDissmissRecurrenceClickCommand { get; }
        public ICommand OnAddButtonClickCommand { get; }
        public ICommand OnApplyButtonClickCommand { get; }
        public ICommand RecurrenceSelectedCommand { get; }
        public ICommand DaySelectedCommand { get; }
        public ICommand OnDeleteRecurrenceDateCommand { get; }
        #endregion

        /// <summary>
        /// Only wires the commands; the data constructor chains to it, so the commands exist before
        /// any data is restored.
        /// </summary>
        public WSPublishActivityRecurrenceViewModel()
        {
            OnDissmissRecurrenceClickCommand = new Command(OnDissmissRecurrenceClickCommandHandler);
            OnAddButtonClickCommand = new Command(OnAddButtonClickCommandHandler);
            OnApplyButtonClickCommand = new Command(OnApplyButtonClickCommandHandler);
            RecurrenceSelectedCommand = new Command<WSPickerItem>(RecurrenceSelectedCommandHandler);
            DaySelectedCommand = new Command<WSPickerItem>(DaySelectedCommandHandler);
            OnDeleteRecurrenceDateCommand = new Command<ActivityRecurrence>(OnDeleteRecurrenceDateCommandHandler);
        }

        public WSPublishActivityRecurrenceViewModel(ActivityRecurrence activityRecurrence, ObservableCollection<ActivityRecurrence> activityRecurrenceDates, INavigation parentNavigation,
                                                    Action<ActivityRecurrence, ObservableCollection<ActivityRecurrence>> recurrenceAction) : this()
        {
            ParentNavigation = parentNavigation;
            this.recurrenceAction = recurrenceAction;
            ActivityRecurrence = activityRecurrence;
            RecurrenceDates = activityRecurrenceDates;

            // The height is set only when entries already exist; otherwise it stays 0 until the
            // first Add.
            if (RecurrenceDates.IsNotNullOrEmpty())
            {
                SetRecurrentDaysHeightRequest();
            }

            Recurrences = new RangeEnabledObservableCollection<WSPickerItem>
            {
                new WSPickerItem { Id = "isPunctual", Title = TextResources.weshare_publish_activity_puntual },
                new WSPickerItem { Id = "isRecurrent", Title = TextResources.weshare_publish_activity_recurrent},
            };
            // Day keys L, M, X, J, V, S and D map Monday to Sunday here. They are the same strings
            // that are stored in WeekDayKey and matched by the switches below.
            Days = new RangeEnabledObservableCollection<WSPickerItem>
            {
                new WSPickerItem { Id = "L", Title = TextResources.monday },
                new WSPickerItem { Id = "M", Title = TextResources.tuesday },
                new WSPickerItem { Id = "X", Title = TextResources.wednesday },
                new WSPickerItem { Id = "J", Title = TextResources.thursday },
                new WSPickerItem { Id = "V", Title = TextResources.friday },
                new WSPickerItem { Id = "S", Title = TextResources.saturday },
                new WSPickerItem { Id = "D", Title = TextResources.sunday },
            };

            // The mode is chosen in up to three steps: punctual by default, then by the passed
            // recurrence's IsPunctualActivity, then SetActivityItemData may replace it with the
            // item whose Id equals PickerItemSelected.
            RecurrenceSelected = Recurrences.FirstOrDefault(r => r.Id.Equals("isPunctual"));
            if (activityRecurrence != null)
            {
                RecurrenceSelected = activityRecurrence.IsPunctualActivity ? Recurrences.FirstOrDefault(r => r.Id.Equals("isPunctual")) :
                                                                             Recurrences.FirstOrDefault(r => r.Id.Equals("isRecurrent"));
                SetActivityItemData(activityRecurrence);
            }
        }

        /// <summary>
        /// Reuses the existing ActivityRecurrence when there is one, so that same object is
        /// rewritten in place. RecurrenceSelected must be non-null because its Id is read.
        /// </summary>
        private void SetActivityRecurrence()
        {
            ActivityRecurrence = ActivityRecurrence != null ? ActivityRecurrence : new ActivityRecurrence();
            ActivityRecurrence.StartDate = StartDate;
            ActivityRecurrence.EndDate = EndDate;
            ActivityRecurrence.StartTime = StartHour;
            ActivityRecurrence.EndTime = EndHour;
            ActivityRecurrence.IsRecurrentActivity = IsRecurrentActivity;
            ActivityRecurrence.IsPunctualActivity = IsPunctualActivity;
            ActivityRecurrence.PickerItemSelected = RecurrenceSelected.Id;
            // WeekDayKey falls back to L when no day flag is set. Otherwise each later true flag
            // overwrites the earlier one, so with Monday and Friday both true the key ends as V.
            ActivityRecurrence.WeekDayKey = "L";

            if (IsMonday) { ActivityRecurrence.WeekDayKey = "L"; }
            if (IsTuesday) { ActivityRecurrence.WeekDayKey = "M"; }
            if (IsWednesday) { ActivityRecurrence.WeekDayKey = "X"; }
            if (IsThursday) { ActivityRecurrence.WeekDayKey = "J"; }
            if (IsFriday) { ActivityRecurrence.WeekDayKey = "V"; }
            if (IsSaturday) { ActivityRecurrence.WeekDayKey = "S"; }
            if (IsSunday) { ActivityRecurrence.WeekDayKey = "D"; }
        }

        /// <summary>
        /// Copies a saved recurrence back into the fields. It only sets the flag for the stored key
        /// and leaves the others as they were; when called from the constructor they all start
        /// false.
        /// </summary>
        private void SetActivityItemData(ActivityRecurrence item)
        {
            // When no picker item matches PickerItemSelected the loop body never runs, and the
            // selection made earlier stays.
            foreach (var recurrenceItem in Recurrences.Where(x => x.Id.Equals(item.PickerItemSelected)))
            {
                RecurrenceSelected = recurrenceItem;
            }

            StartDate = item.StartDate;
            StartHour = item.StartTime;
            EndDate = item.EndDate;
            EndHour = item.EndTime;
            IsRecurrentActivity = item.IsRecurrentActivity;
            IsPunctualActivity = item.IsPunctualActivity;

            if (item.WeekDayKey.IsNotNullOrEmpty())
            {
                // DaySelected is restored as well, because DayIsRepeated reads DaySelected.Id. A
                // key outside L to D leaves DaySelected null and sets no flag.
                DaySelected = Days.FirstOrDefault(d => d.Id == item.WeekDayKey);
                switch (item.WeekDayKey)
                {
                    case "L":
                        IsMonday = true;
                        break;
                    case "M":
                        IsTuesday = true;
                        break;
                    case "X":
                        IsWednesday = true;
                        break;
                    case "J":
                        IsThursday = true;
                        break;
                    case "V":
                        IsFriday = true;
                        break;
                    case "S":
                        IsSaturday = true;
                        break;
                    case "D":
                        IsSunday = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Resets the error flags to true, then checks only the active mode, so errors from the
        /// other mode do not linger. Each failing check sets its own flag false, and the method
        /// returns false if any check failed.
        /// </summary>
        private bool ValidateData()
        {
            var isAllValidData = true;
            IsEndHourValid = IsWeekDaysValid = IsEndDateValid = IsEndHourRecurrentValid = IsWeekDaysNoRepeated = DaysInRange = true;

            // Adding the hour to the date gives full timestamps. Start today at 10:00 with end
            // today at 09:30 makes start >= end, so IsEndHourValid turns false; equal times fail
            // as well.
            var actualEndDate = EndDate + EndHour;
            var actualStartDate = StartDate + StartHour;

            if (IsPunctualActivity)
            {
                if (actualStartDate >= actualEndDate)
                {
                    IsEndHourValid = false;
                    isAllValidData = false;
                }
            }
            else if (IsRecurrentActivity)
            {
                // The else below keeps DayIsRepeated from running when no day flag is set, since
                // that method reads DaySelected.Id.
                if (!IsMonday && !IsTuesday && !IsWednesday && !IsThursday && !IsFriday && !IsSaturday && !IsSunday)
                {
                    IsWeekDaysValid = false;
                    isAllValidData = false;
                }
                else if (DayIsRepeated())
                {
                    IsWeekDaysNoRepeated = false;
                    isAllValidData = false;
                }

                // Recurrent entries compare hours only: 18:00 to 17:00 fails even when EndDate is
                // later than StartDate.
                if (StartHour >= EndHour)
                {
                    IsEndHourRecurrentValid = false;
                    isAllValidData = false;
                }
            }

            return isAllValidData;
        }

        /// <summary>
        /// Returns true when an entry already in RecurrenceDates has the same weekday key as
        /// DaySelected. It reads DaySelected.Id, so it relies on a day having been picked through
        /// DaySelectedCommand or restored from the recurrence passed in.
        /// </summary>
        private bool DayIsRepeated()
        {
            var isRepeated = false;
            var currentSelectedDay = DaySelected.Id;
            // An empty or null entry list means no repeat.
            if (RecurrenceDates.IsNotNullOrEmpty())
            {
                foreach (var date in RecurrenceDates)
                {
                    if (date.WeekDayKey == currentSelectedDay)
                    {
                        isRepeated = true;
                    }
                }
            }

            return isRepeated;
        }

        /// <summary>
        /// Returns true when some saved entry's WeekDayKey is missing from the weekdays covered by
        /// the StartDate to EndDate span. The span's keys come from FilterUtils.GetDayOfWeekKey, so
        /// they must use the same letters as WeekDayKey for the comparison to match. For example, a
        /// three-day span yielding L, M and X with an entry keyed V returns true. StartDate after
        /// EndDate leaves the span empty, so any entry returns true.
        /// </summary>
        private bool DaysAreNotInRange()
        {
            var isDateInRange = false;
            var rangeOfDays = new List<string>();

            // Steps one day at a time with EndDate included. Times of day play no part in this
            // check.
            for (var d = StartDate; d <= EndDate; d = d.AddDays(1))
            {
                var day = FilterUtils.GetDayOfWeekKey(d);
                rangeOfDays.Add(day);
            }

            if (RecurrenceDates.IsNotNullOrEmpty())
            {
                foreach (var date in RecurrenceDates)
                {
                    var day = date.WeekDayKey;
                    if (!rangeOfDays.Contains(day))
                    {
                        isDateInRange = true;
                    }
                }
            }

            return isDateInRange;
        }

        /// <summary>
        /// Used before setting a new day, so that only one flag stays true.
        /// </summary>
        private void ResetDaysOfWeek()
        {
            IsMonday = IsTuesday = IsWednesday = IsThursday = IsFriday = IsSaturday = IsSunday = false;
        }

        /// <summary>
        /// Punctual mode validates the fields and passes a null list. Recurrent mode does not run
        /// ValidateData; instead it checks the saved entries against the date span and requires at
        /// least one entry.
        /// </summary>
        private async Task ApplyButtonClickAsync()
        {
            if (IsPunctualActivity)
            {
                if (ValidateData())
                {
                    SetActivityRecurrence();
                    recurrenceAction?.Invoke(ActivityRecurrence, null);
                    await WSRootPage.CurrentRootPage.HideModalAsync();
                }
            }
            else
            {
                // Cleared first so an earlier failure does not stay shown after the entries or
                // dates change.
                DaysInRange = true;
                if (DaysAreNotInRange())
                {
                    DaysInRange = false;
                    return;
                }

                // With no entries, the week-days error is set and the modal stays open.
                if (!RecurrenceDates.IsNotNullOrEmpty())
                {
                    IsWeekDaysValid = false;
                    return;

                }

                // ActivityRecurrence is rewritten from the current fields, so its hours and day
                // reflect what the form shows now, which need not match any entry in the list.
                SetActivityRecurrence();
                recurrenceAction?.Invoke(ActivityRecurrence, RecurrenceDates);
                await WSRootPage.CurrentRootPage.HideModalAsync();
            }
        }

        /// <summary>
        /// Runs synchronously despite its name. It validates the current day and hours, writes them
        /// into ActivityRecurrence, and appends SerializeClone of it rather than the object itself,
        /// because that same object is rewritten on the next add.
        /// </summary>
        private void AddButtonClickAsync()
        {
            if (ValidateData())
            {
                SetActivityRecurrence();

                if (RecurrenceDates == null)
                {
                    RecurrenceDates = new ObservableCollection<ActivityRecurrence>();
                }

                RecurrenceDates.Add(ActivityRecurrence.SerializeClone());
                // Assigning a new sorted collection raises a change for RecurrenceDates, so the
                // bound list shows the entries in WeekDayIndex order.
                RecurrenceDates = new ObservableCollection<ActivityRecurrence>(RecurrenceDates.OrderBy(i => i.WeekDayIndex));

                // For example, 3 entries give 3 * 30 + 30 + 10 = 130.
                SetRecurrentDaysHeightRequest();
            }
        }

        /// <summary>
        /// Clears ActivityRecurrence and closes the modal without calling recurrenceAction.
        /// </summary>
        private async Task DissmissFilterClickAsync()
        {
            ActivityRecurrence = null;
            await WSRootPage.CurrentRootPage.HideModalAsync();
        }

        private void RecurrenceSelectedCommandHandler(WSPickerItem recurenceSelected)
        {
            // Clears stale error flags before the mode changes. For the two known ids exactly one
            // mode flag ends true, and any other id leaves both unchanged.
            ResetErrors();
            if (recurrenceSelected.Id == "isPunctual")
            {
                IsPunctualActivity = true;
                IsRecurrentActivity = false;
            }
            else if (recurrenceSelected.Id == "isRecurrent")
            {
                IsRecurrentActivity = true;
                IsPunctualActivity = false;
            }
        }

        private void DaySelectedCommandHandler(WSPickerItem daySelected)
        {
            // Clears all day flags first so only the picked day stays true. An Id outside L to D
            // leaves every flag false while DaySelected still changes.
            ResetDaysOfWeek();
            DaySelected = daySelected;

            switch (daySelected.Id)
            {
                case "L":
                    IsMonday = true;
                    break;

                case "M":
                    IsTuesday = true;
                    break;

                case "X":
                    IsWednesday = true;
                    break;

                case "J":
                    IsThursday = true;
                    break;

                case "V":
                    IsFriday = true;
                    break;

                case "S":
                    IsSaturday = true;
                    break;

                case "D":
                    IsSunday = true;
                    break;
            }
        }

        private void ResetErrors()
        {
            // Same reset as in ValidateData, except that IsEndDateValid is left untouched.
            IsEndHourValid = IsWeekDaysValid = IsEndHourRecurrentValid = IsWeekDaysNoRepeated = DaysInRange = true;
        }

        private void SetRecurrentDaysHeightRequest()
        {
            // One row per entry, plus one header row, plus the header's bottom margin.
            RecurrentDaysHeightRequest = (RecurrenceDates.Count() * RecurrentDaysRowHeight) + RecurrentDaysRowHeight + (int)ListViewHeaderMargin.Bottom;
        }

        private void OnDissmissRecurrenceClickCommandHandler()
        {
            // The task is started and not awaited, so the command returns before the modal has
            // closed.
            DissmissFilterClickAsync().ConfigureAwait(false);
        }
        private void OnApplyButtonClickCommandHandler()
        {
            ApplyButtonClickAsync().ConfigureAwait(false);
        }
        private void OnAddButtonClickCommandHandler()
        {
            AddButtonClickAsync();
        }

        /// <summary>
        /// Removes the entry and resizes the list. The header margin is not added here, so two
        /// entries give 2 * 30 + 30 = 90 and none give 0.
        /// </summary>
        private void OnDeleteRecurrenceDateCommandHandler(ActivityRecurrence activity)
        {
            RecurrenceDates.Remove(activity);

            if (RecurrenceDates.Count() > 0)
            {
                RecurrentDaysHeightRequest = (RecurrenceDates.Count() * RecurrentDaysRowHeight) + RecurrentDaysRowHeight;
            }
            else
            {
                RecurrentDaysHeightRequest = (RecurrenceDates.Count() * RecurrentDaysRowHeight);
            }
        }
    }
}
