using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Template of a row of the facility detail: a contact (ContactInfoItem) or the title block
    /// (TitleItem).
    /// </summary>
    public class FacilitiesDetailTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ContactInfoTemplate { get; set; }

        public DataTemplate TitleTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item is ContactInfoItem ? ContactInfoTemplate : TitleTemplate;
        }
    }
}
