namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// A control a SelectableGroup checks and unchecks (InetRadioButton).
    /// </summary>
    public interface ISelectableControl
    {
        string Identifier { get; set; }

        bool IsChecked { get; set; }
    }
}
