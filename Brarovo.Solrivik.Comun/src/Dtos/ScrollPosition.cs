namespace Brarovo.Solrivik.Comun.Dtos
{
    /// <summary>
    /// A list's scroll position: the item at the top of the screen and how far it is scrolled past
    /// the top border.
    /// </summary>
    public class ScrollPosition
    {
        public int Element { get; set; }

        public int Offset { get; set; }

        public void Update(int element, int offset)
        {
            Element = element;
            Offset = offset;
        }
    }
}
