/*
 * Builds the list-row template for the recurrence page's dates: each row shows an item's WeekDay
 * and Schedule text beside a close icon whose tap runs the page view model's delete command with
 * that item. Also declares the non-generic base that ties the page to
 * WSPublishActivityRecurrenceViewModel.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSPublishActivityRecurrencePage : WSPublishActivityRecurrencePageXaml
    {

        private DataTemplate CreateRecurrenceDateTemplate()
        {
            // The factory runs once per cell, so each row gets its own grid, labels and tap
            // recognizer.
            return new DataTemplate(() =>
            {
                var rowGrid = new Grid { RowSpacing = 0 };
                // The 3:3:1 star widths split the row width, e.g. 350 units gives 150, 150 and 50.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Nothing is placed in this one-unit second row.
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });

                var weekDayLabel = new WeShareLabel { FontSize = 18 };
                weekDayLabel.SetBinding(Label.TextProperty, "WeekDay");
                rowGrid.Children.Add(weekDayLabel, 0, 0);

                var scheduleLabel = new WeShareLabel { FontSize = 18 };
                scheduleLabel.SetBinding(Label.TextProperty, "Schedule");
                rowGrid.Children.Add(scheduleLabel, 1, 0);

                // The tap sits on this grid, not the icon, so the whole third column is the hit
                // area, larger than the 16 by 16 icon.
                var deleteGrid = new Grid();
                var deleteTap = new TapGestureRecognizer();
                // The explicit source makes the path resolve against that element's BindingContext
                // rather than the row item.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OnDeleteRecurrenceDateCommand", source: thisWSPublishActivityRecurrence));
                // The "." path passes the row item itself as the command parameter.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteGrid.GestureRecognizers.Add(deleteTap);

                var closeIcon = new WeShareIcon
                {
                    WidthRequest = 16,
                    HeightRequest = 16,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                closeIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_close"));
                deleteGrid.Children.Add(closeIcon);
                rowGrid.Children.Add(deleteGrid, 2, 0);

                return new ViewCell { View = rowGrid };
            });
        }
    }

    /// <summary>
    /// The page class derives from this, so its BindingContext model type is
    /// WSPublishActivityRecurrenceViewModel.
    /// </summary>
    public class WSPublishActivityRecurrencePageXaml : ModelBoundContentPage<WSPublishActivityRecurrenceViewModel>
    {
        public WSPublishActivityRecurrencePageXaml() { }
    }
}
