using Brarovo.Solrivik.Tablon.Service.Model;

namespace Brarovo.Solrivik.Tablon.Model
{
    /// <summary>
    /// Clase para controlar los filtros de tipo number
    /// </summary>
    public class FilterNumberItem : FilterTextItem
    {
        /// <summary>
        /// Adds no members; each constructor forwards to FilterTextItem, so only the type marks
        /// numeric filters.
        /// </summary>
        public FilterNumberItem()
        {
            
        }

        public FilterNumberItem(Field field) : base(field)
        {
        }

        public FilterNumberItem(Field field,string initialValueKey): base(field, initialValueKey)
        {
        }
    }
}
