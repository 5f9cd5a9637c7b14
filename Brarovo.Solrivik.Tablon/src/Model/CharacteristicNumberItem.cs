using Brarovo.Solrivik.Tablon.Service.Model;

namespace Brarovo.Solrivik.Tablon.Model
{
    /// <summary>
    /// Clase que representa nuestra característica de tipo numérico
    /// </summary>
    public class CharacteristicNumberItem : CharacteristicItemBase
    {
        /// <summary>
        /// Adds nothing to the base; only the type marks numeric characteristics.
        /// </summary>
        public CharacteristicNumberItem(Characteristic characteristic,string categoryId) : base(characteristic,categoryId)
        {
        }
    }
}
