using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    /// <summary>
    /// The filter of a trip search: how far from the chosen places a trip may start and end, the
    /// hours it leaves between, the days and the free seats. The results page keeps one instance,
    /// so the values stay between visits; Apply hands them back to it.
    /// </summary>
    public class WSShareCarFilterViewModel : WSBaseViewModel
    {
        private const int MAX_SEATS = 8;

        private readonly Action<WSShareCarFilterViewModel> onApply;

        private float distance = 5000;
        private float scheduleFrom;
        private float scheduleTo = 24;
        private DateTime? startDate;
        private DateTime? endDate;
        private WSPickerItem seatsSelected;

        /// <summary>
        /// Metres around the origin and destination, e.g. 5000.
        /// </summary>
        public float Distance
        {
            get => distance;
            set => SetProperty(ref distance, value);
        }

        /// <summary>
        /// Hours of the day the trip may leave between, 0 to 24.
        /// </summary>
        public float ScheduleFrom
        {
            get => scheduleFrom;
            set => SetProperty(ref scheduleFrom, value);
        }

        public float ScheduleTo
        {
            get => scheduleTo;
            set => SetProperty(ref scheduleTo, value);
        }

        public DateTime? StartDate
        {
            get => startDate;
            set => SetProperty(ref startDate, value);
        }

        public DateTime? EndDate
        {
            get => endDate;
            set => SetProperty(ref endDate, value);
        }

        public DateTime MinDate => DateTime.Today;

        public List<WSPickerItem> Seats { get; }

        public WSPickerItem SeatsSelected
        {
            get => seatsSelected;
            set => SetProperty(ref seatsSelected, value);
        }

        /// <summary>
        /// The seats asked for, 1 unless another number is chosen.
        /// </summary>
        public int AvailableSeats => int.Parse(SeatsSelected.Id);

        public ICommand OnApplyButtonClickCommand { get; }

        public WSShareCarFilterViewModel(Action<WSShareCarFilterViewModel> onApply)
        {
            this.onApply = onApply;
            Seats = Enumerable.Range(1, MAX_SEATS).Select(x => new WSPickerItem { Id = x.ToString(), Title = x.ToString() }).ToList();
            seatsSelected = Seats.First();
            OnApplyButtonClickCommand = new Command(OnApplyButtonClickCommandHandler);
        }

        /// <summary>
        /// The field filters of the search: MAP filters around the origin (and the destination
        /// when one was chosen), a TIME filter on the hours and a DATE filter on the days when
        /// both ends are set. The distance goes in kilometres, e.g. "5".
        /// </summary>
        public List<AdvertisementFieldFilter> CreateFieldFilters(Place origin, Place destiny)
        {
            var kilometres = (Distance / 1000).ToString(CultureInfo.InvariantCulture);
            var filters = new List<AdvertisementFieldFilter>
            {
                Utils.FilterUtils.AddCoordinateFilter("originCoordinates", origin, kilometres)
            };
            if (destiny != null)
            {
                filters.Add(Utils.FilterUtils.AddCoordinateFilter("destinationCoordinates", destiny, kilometres));
            }
            if (ScheduleFrom > 0 || ScheduleTo < 24)
            {
                filters.Add(new AdvertisementFieldFilter
                {
                    Type = "TIME",
                    Key = "outwardJourneyTime",
                    Value = new AdvertisementDateTimeFieldFilter
                    {
                        FromDate = GenericUtils.GetDateTimeMiliseconds(DateTime.Today.AddHours(ScheduleFrom)).ToString(),
                        ToDate = GenericUtils.GetDateTimeMiliseconds(DateTime.Today.AddHours(ScheduleTo)).ToString()
                    }
                });
            }
            if (StartDate.HasValue && EndDate.HasValue)
            {
                filters.Add(new AdvertisementFieldFilter
                {
                    Type = "DATE",
                    Key = "outwardJourneyDate",
                    Value = new AdvertisementDateTimeFieldFilter
                    {
                        FromDate = GenericUtils.GetDateTimeMiliseconds(StartDate.Value.Date).ToString(),
                        ToDate = GenericUtils.GetDateTimeMiliseconds(EndDate.Value.Date.AddDays(1)).ToString()
                    }
                });
            }
            return filters;
        }

        private void OnApplyButtonClickCommandHandler()
        {
            onApply?.Invoke(this);
            PopAsync().ConfigureAwait(false);
        }
    }
}
