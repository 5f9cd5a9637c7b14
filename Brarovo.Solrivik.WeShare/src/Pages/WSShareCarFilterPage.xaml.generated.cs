/*
 * Loads the page's XAML markup into this instance, then looks up five named controls in it and
 * assigns them: the distance and schedule range sliders, the start and end date pickers, and the
 * available seats picker.
 */
namespace Brarovo.Solrivik.WeShare.Pages {
    public partial class WSShareCarFilterPage : WSShareCarFilterPageXaml
    {
        private void __InitComponentRuntime()
        {
            // Loading must come first, because the name lookups below search the element tree that
            // this call builds and would find nothing before it.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(WSShareCarFilterPage));
            DistanceRangeSlider = this.FindByName<global::Brarovo.Solrivik.Comun.Controls.RangeSlider>("DistanceRangeSlider");
            ScheduleRangeSlider = this.FindByName<global::Brarovo.Solrivik.Comun.Controls.RangeSlider>("ScheduleRangeSlider");
            StartDatePicker = this.FindByName<global::Brarovo.Solrivik.WeShare.ContentViews.WSDatePicker>("StartDatePicker");
            EndDatePicker = this.FindByName<global::Brarovo.Solrivik.WeShare.ContentViews.WSDatePicker>("EndDatePicker");
            AvailableSeatsPicker = this.FindByName<global::Brarovo.Solrivik.WeShare.ContentViews.WSBorderlessPicker>("AvailableSeatsPicker");
        }
    }
}
