using Brarovo.Solrivik.Tablon.Service.Model;

namespace Brarovo.Solrivik.Tablon.Model
{
    /// <summary>
    /// Clase que representa nuestra característica de tipo carácter
    /// </summary>
    public class CharacteristicTextItem : CharacteristicItemBase
    {
        /// <summary>
        /// Adds nothing to the base; only the type marks text characteristics.
        /// </summary>
        public CharacteristicTextItem(Characteristic characteristic,string categoryId) : base(characteristic,categoryId)
        {
        }
    }
}
