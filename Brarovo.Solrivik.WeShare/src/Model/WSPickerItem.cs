namespace Brarovo.Solrivik.WeShare.Model
{
    /// <summary>
    /// One choice of a WeShare picker: the key sent to the server, the text shown and the
    /// untranslated text.
    /// </summary>
    public class WSPickerItem
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string DefaultText { get; set; }
    }
}
