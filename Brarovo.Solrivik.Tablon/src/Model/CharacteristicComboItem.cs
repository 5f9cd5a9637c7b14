/*
 * Shows a choice characteristic by replacing its raw Data with the localized name of its first
 * option; without options, Data keeps what the base set.
 */
using System.Linq;
using Brarovo.Solrivik.Tablon.Service.Model;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class CharacteristicComboItem : CharacteristicItemBase
    {
        public CharacteristicComboItem(Characteristic characteristic,
                                       string categoryId) : base(characteristic, categoryId)
        {
            if (characteristic != null && characteristic.Options != null && characteristic.Options.Any())
            {
                Data = characteristic.Options.FirstOrDefault().Name.ToString();
            }
        }
    }
}
