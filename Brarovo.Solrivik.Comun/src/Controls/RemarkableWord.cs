/*
 * Holds a piece of text with an optional attached object and a flag marking it as the author.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class RemarkableWord
    {
        public string Text { get; set; }
        public object Data { get; set; }
        public bool IsAuthor { get; set; }

        public RemarkableWord(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// Without an explicit isAuthor the flag stays false, the same as after the one-argument
        /// constructor, which also leaves Data null.
        /// </summary>
        public RemarkableWord(string text, object data, bool isAuthor = false)
        {
            this.Text = text;
            this.Data = data;
            this.IsAuthor = isAuthor;
        }
    }
}
