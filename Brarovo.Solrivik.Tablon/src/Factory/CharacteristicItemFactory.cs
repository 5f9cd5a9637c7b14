/*
 * Turns saved characteristics into display items, choosing the item class from the
 * characteristic's field type. Create over a list maps each characteristic in order and keeps
 * nulls for unsupported ones. CreateAndMerge runs that result through Merge, which folds an item's
 * Data into the previous item when the item's Text names the previous one inside parentheses.
 */
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Service.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Brarovo.Solrivik.Tablon.Factory
{
    public static class CharacteristicItemFactory
    {
        /// <summary>
        /// Returns null when the characteristic is null, when categoryId is null or empty, or when
        /// the type is none of those listed. RICH_TEXT and TEXT_BOX share the text item, and
        /// MULTIPLE shares the combo item.
        /// </summary>
        public static CharacteristicItemBase Create(Characteristic characteristic, string categoryId)
        {
            if (characteristic != null && !string.IsNullOrEmpty(categoryId))
            {
                if (characteristic.Field.Type.Equals("NUMBER"))
                {
                    return new CharacteristicNumberItem(characteristic, categoryId);
                }
                else if (characteristic.Field.Type.Equals("CHECK"))
                {
                    return new CharacteristicCheckItem(characteristic, categoryId);
                }
                else if (characteristic.Field.Type.Equals("TEXT") || characteristic.Field.Type.Equals("RICH_TEXT") || characteristic.Field.Type.Equals("TEXT_BOX"))
                {
                    return new CharacteristicTextItem(characteristic, categoryId);
                }
                else if (characteristic.Field.Type.Equals("COMBO") || characteristic.Field.Type.Equals("MULTIPLE"))
                {
                    return new CharacteristicComboItem(characteristic, categoryId);
                }
            }

            return null;
        }

        /// <summary>
        /// The result has one entry per input, in input order, and may contain nulls.
        /// </summary>
        public static IList<CharacteristicItemBase> Create(IList<Characteristic> characteristics, string categoryId)
        {
            IList<CharacteristicItemBase> characteristicsResult = new List<CharacteristicItemBase>();

            foreach (Characteristic characteristic in characteristics)
            {
                characteristicsResult.Add(CharacteristicItemFactory.Create(characteristic, categoryId));
            }

            return characteristicsResult;
        }

        public static IList<CharacteristicItemBase> CreateAndMerge(IList<Characteristic> characteristics, string categoryId)
        {
            return Merge(CharacteristicItemFactory.Create(characteristics, categoryId).ToList());
        }

        /// <summary>
        /// Example: an item "Precio" with Data "100" followed by "Moneda (precio)" with Data "EUR"
        /// becomes a single item "Precio" with Data "100 EUR". Matching ignores case, and null
        /// entries are never compared.
        /// </summary>
        private static List<CharacteristicItemBase> Merge(List<CharacteristicItemBase> characteristics)
        {
            IList<CharacteristicItemBase> characteristicItemsRemove = new List<CharacteristicItemBase>();

            for (int i = 0; i < characteristics.Count; i++)
            {
                int next = i + 1;

                if (next < characteristics.Count && characteristics[i] != null && characteristics[next] != null)
                {
                    CharacteristicItemBase nextCharacteristic = characteristics[next];

                    // Escaping keeps regex characters such as dots or brackets in the text
                    // literal.
                    string text = Regex.Escape(characteristics[i].Text);

                    Regex currentRegex = new Regex("\\(.*" + text + ".*\\)", RegexOptions.IgnoreCase);

                    if (currentRegex.IsMatch(nextCharacteristic.Text))
                    {
                        characteristics[i].Data = characteristics[i].Data + " " + nextCharacteristic.Data;

                        characteristicItemsRemove.Add(nextCharacteristic);
                    }
                }
            }

            // Removal waits until the scan ends so that indices stay valid while neighbours are
            // compared.
            characteristics.RemoveAll(c => characteristicItemsRemove.Contains(c));

            return characteristics;
        }
    }
}
