namespace Brarovo.Solrivik.BoostTheChange.ContentViews.Observation
{
    /// <summary>
    /// Pie de la vista de observación exactamente igual que la normal pero con margen inferior de 25
    /// </summary>
    public class BCObservationLastView : BCObservationView
    {
        public BCObservationLastView()
        {
            // Keeps the base view's left, top and right margins and replaces only the bottom with
            // 25, so this view adds space below the last item in a list.
            Margin = new Xamarin.Forms.Thickness(Margin.Left, Margin.Top, Margin.Right, 25);
        }
    }

    /// <summary>
    /// Pie de la vista de observación exactamente igual que la normal pero con margen inferior de 25
    /// </summary>
    public class BCObservationRadioLastView : BCObservationRadioView
    {
        public BCObservationRadioLastView()
        {
            // Same rule as the plain last view: only the bottom margin changes to 25, the other
            // sides come from the base radio view.
            Margin = new Xamarin.Forms.Thickness(Margin.Left, Margin.Top, Margin.Right, 25);
        }
    }
    /// <summary>
    /// Pie de la vista de observación exactamente igual que el Summary pero con margen inferior de 25
    /// </summary>
    public class BCObservationSummaryLastView : BCObservationSummaryView
    {
        public BCObservationSummaryLastView()
        {
            // Only the bottom margin is set to 25; the summary view's other margins stay as the
            // base constructor left them.
            Margin = new Xamarin.Forms.Thickness(Margin.Left, Margin.Top, Margin.Right, 25);
        }
    }

    /// <summary>
    /// Pie de la vista de observación exactamente igual que el Summary de observaciones con opciones pero con margen inferior de 25
    /// </summary>
    public class BCObservationSummaryRadioLastView : BCObservationSummaryRadioView
    {
        public BCObservationSummaryRadioLastView()
        {
            // Bottom margin becomes 25 while left, top and right keep the base values.
            Margin = new Xamarin.Forms.Thickness(Margin.Left, Margin.Top, Margin.Right, 25);
        }
    }
}
