/*
 * Supplies the fixed advertisement-type options, each pairing a key string with its localized
 * label.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Tablon.Model;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Tablon.Factory
{
    public static class ActionItemFactory
    {
        /// <summary>
        /// Each call returns a new list of five entries in a fixed order, so callers may modify it
        /// freely.
        /// </summary>
        public static IList<OptionItem> Create()
        {
            return new List<OptionItem>
            {
                new OptionItem("VENDO", TextResources.tda_advertisementType_VENDO),
                new OptionItem("ALQUILO", TextResources.tda_advertisementType_ALQUILO),
                new OptionItem("COMPARTO", TextResources.tda_advertisementType_COMPARTO),
                new OptionItem("BUSCO", TextResources.tda_advertisementType_BUSCO),
                new OptionItem("REGALO", TextResources.tda_advertisementType_REGALO),
            };
        }
    }
}
