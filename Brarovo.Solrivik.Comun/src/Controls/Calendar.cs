using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Month calendar: a title with the month and arrows to the previous and next month, then one
    /// button a day. Days outside MinDate..MaxDate are disabled; tapping a day sets SelectedDate.
    /// </summary>
    public class Calendar : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(
            nameof(SelectedDate), typeof(DateTime?), typeof(Calendar), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Calendar)b).ShowMonth(((DateTime?)n) ?? ((Calendar)b).month));

        public static readonly BindableProperty MinDateProperty = BindableProperty.Create(
            nameof(MinDate), typeof(DateTime?), typeof(Calendar), null,
            propertyChanged: (b, o, n) => ((Calendar)b).ShowMonth(((Calendar)b).month));

        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create(
            nameof(MaxDate), typeof(DateTime?), typeof(Calendar), null,
            propertyChanged: (b, o, n) => ((Calendar)b).ShowMonth(((Calendar)b).month));

        public static readonly BindableProperty SelectedBorderColorProperty = BindableProperty.Create(
            nameof(SelectedBorderColor), typeof(Color), typeof(Calendar), Color.Black,
            propertyChanged: (b, o, n) => ((Calendar)b).ShowMonth(((Calendar)b).month));

        public static readonly BindableProperty SelectedBorderWidthProperty = BindableProperty.Create(
            nameof(SelectedBorderWidth), typeof(int), typeof(Calendar), 1,
            propertyChanged: (b, o, n) => ((Calendar)b).ShowMonth(((Calendar)b).month));

        public static readonly BindableProperty DisabledBorderWidthProperty = BindableProperty.Create(
            nameof(DisabledBorderWidth), typeof(int), typeof(Calendar), 0,
            propertyChanged: (b, o, n) => ((Calendar)b).ShowMonth(((Calendar)b).month));

        public static readonly BindableProperty DatesFontSizeProperty = BindableProperty.Create(
            nameof(DatesFontSize), typeof(double), typeof(Calendar), 14d,
            propertyChanged: (b, o, n) => ((Calendar)b).ShowMonth(((Calendar)b).month));

        public static readonly BindableProperty TitleLeftArrowTextColorProperty = BindableProperty.Create(
            nameof(TitleLeftArrowTextColor), typeof(Color), typeof(Calendar), Color.Black,
            propertyChanged: (b, o, n) => ((Calendar)b).leftArrow.TextColor = (Color)n);

        public static readonly BindableProperty TitleRightArrowTextColorProperty = BindableProperty.Create(
            nameof(TitleRightArrowTextColor), typeof(Color), typeof(Calendar), Color.Black,
            propertyChanged: (b, o, n) => ((Calendar)b).rightArrow.TextColor = (Color)n);

        public static readonly BindableProperty EnableTitleMonthYearViewProperty = BindableProperty.Create(
            nameof(EnableTitleMonthYearView), typeof(bool), typeof(Calendar), false);

        public static readonly BindableProperty ShowNumberOfWeekProperty = BindableProperty.Create(
            nameof(ShowNumberOfWeek), typeof(bool), typeof(Calendar), false);

        private readonly Button leftArrow;
        private readonly Button rightArrow;
        private readonly Label titleLabel;
        private readonly Grid daysGrid;
        private DateTime month;

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public DateTime? MinDate
        {
            get { return (DateTime?)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        public DateTime? MaxDate
        {
            get { return (DateTime?)GetValue(MaxDateProperty); }
            set { SetValue(MaxDateProperty, value); }
        }

        public Color SelectedBorderColor
        {
            get { return (Color)GetValue(SelectedBorderColorProperty); }
            set { SetValue(SelectedBorderColorProperty, value); }
        }

        public int SelectedBorderWidth
        {
            get { return (int)GetValue(SelectedBorderWidthProperty); }
            set { SetValue(SelectedBorderWidthProperty, value); }
        }

        public int DisabledBorderWidth
        {
            get { return (int)GetValue(DisabledBorderWidthProperty); }
            set { SetValue(DisabledBorderWidthProperty, value); }
        }

        public double DatesFontSize
        {
            get { return (double)GetValue(DatesFontSizeProperty); }
            set { SetValue(DatesFontSizeProperty, value); }
        }

        public Color TitleLeftArrowTextColor
        {
            get { return (Color)GetValue(TitleLeftArrowTextColorProperty); }
            set { SetValue(TitleLeftArrowTextColorProperty, value); }
        }

        public Color TitleRightArrowTextColor
        {
            get { return (Color)GetValue(TitleRightArrowTextColorProperty); }
            set { SetValue(TitleRightArrowTextColorProperty, value); }
        }

        public bool EnableTitleMonthYearView
        {
            get { return (bool)GetValue(EnableTitleMonthYearViewProperty); }
            set { SetValue(EnableTitleMonthYearViewProperty, value); }
        }

        public bool ShowNumberOfWeek
        {
            get { return (bool)GetValue(ShowNumberOfWeekProperty); }
            set { SetValue(ShowNumberOfWeekProperty, value); }
        }

        public Calendar()
        {
            leftArrow = new Button { Text = "<", BackgroundColor = Color.Transparent };
            leftArrow.Clicked += (sender, e) => ShowMonth(month.AddMonths(-1));
            rightArrow = new Button { Text = ">", BackgroundColor = Color.Transparent };
            rightArrow.Clicked += (sender, e) => ShowMonth(month.AddMonths(1));
            titleLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

            var title = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            title.Children.Add(leftArrow, 0, 0);
            title.Children.Add(titleLabel, 1, 0);
            title.Children.Add(rightArrow, 2, 0);

            daysGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            for (int i = 0; i < 7; i++)
            {
                daysGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            Content = new StackLayout { Spacing = 0, Children = { title, daysGrid } };
            ShowMonth(DateTime.Today);
        }

        private void ShowMonth(DateTime date)
        {
            month = new DateTime(date.Year, date.Month, 1);
            titleLabel.Text = month.ToString("MMMM yyyy", CultureInfo.CurrentCulture);
            daysGrid.Children.Clear();

            // The first column is the culture's first day of the week.
            int column = ((int)month.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
            int row = 0;
            for (var day = month; day.Month == month.Month; day = day.AddDays(1))
            {
                daysGrid.Children.Add(CreateDayButton(day), column, row);
                if (++column == 7)
                {
                    column = 0;
                    row++;
                }
            }
        }

        private Button CreateDayButton(DateTime day)
        {
            bool enabled = (MinDate == null || day >= MinDate.Value.Date) && (MaxDate == null || day <= MaxDate.Value.Date);
            bool selected = SelectedDate?.Date == day;
            var button = new Button
            {
                Text = day.Day.ToString(CultureInfo.CurrentCulture),
                FontSize = DatesFontSize,
                BackgroundColor = Color.Transparent,
                IsEnabled = enabled,
                BorderColor = selected ? SelectedBorderColor : Color.Transparent,
                BorderWidth = selected ? SelectedBorderWidth : enabled ? 0 : DisabledBorderWidth
            };
            button.Clicked += (sender, e) => SelectedDate = day;
            return button;
        }
    }
}
