/*
 * Holds a piece of text together with an optional attached object; the one-argument constructor
 * leaves Data null.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class ClickableWord
    {
        public string Text { get; set; }
        public object Data { get; set; }

        public ClickableWord(string text)
        {
            this.Text = text;
        }

        public ClickableWord(string text, object data)
        {
            this.Text = text;
            this.Data = data;
        }
    }
}
