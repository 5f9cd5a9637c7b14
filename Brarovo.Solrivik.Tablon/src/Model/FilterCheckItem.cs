/*
 * A yes/no search filter: a combo whose options from the field are replaced by two fixed entries
 * keyed "true" and "false" with localized labels, so the chosen key is sent as the filter value.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Tablon.Service.Model;
using System.Collections.ObjectModel;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class FilterCheckItem : FilterComboItem
    {
        public FilterCheckItem() : base()
        {
        }

        public FilterCheckItem(Field field) : base(field)
        {
            Options = new ObservableCollection<OptionItem>()
                      {
                          new OptionItem("true", TextResources.tda_generic_confirm_yes),
                          new OptionItem("false", TextResources.tda_generic_confirm_no)
                      };
        }
    }
}
