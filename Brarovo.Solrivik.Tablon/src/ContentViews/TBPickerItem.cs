namespace Brarovo.Solrivik.Tablon.ContentViews
{
    /// <summary>
    /// One choice of a TBPicker or TBPickerMultiple. A null Id marks the "select an option"
    /// placeholder, which never counts as a selection.
    /// </summary>
    public class TBPickerItem
    {
        public string Id { get; set; }

        public string Title { get; set; }
    }
}
