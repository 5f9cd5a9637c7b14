/*
 * Shows a yes/no characteristic by replacing its raw Data with localized yes or no text.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Tablon.Service.Model;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class CharacteristicCheckItem : CharacteristicItemBase
    {
        public CharacteristicCheckItem(Characteristic characteristic,
                                       string categoryId) : base(characteristic, categoryId)
        {
            if (characteristic == null)
            {
                return;
            }
            // Null or unparsable Data leaves isTrue false and shows no. This runs even when the
            // base left the other properties empty.
            bool.TryParse(characteristic.Data, out bool isTrue);
            Data = isTrue ? TextResources.tda_pantalla_advertisement_details_yes
                          : TextResources.tda_pantalla_advertisement_details_no;
        }
    }
}
