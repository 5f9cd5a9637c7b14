using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// Header of the ZH area: the banner image of the header content plus the tabs of the fixed ZH
    /// sections, with the selected tab tracked.
    /// </summary>
    public class ZHHeaderItem : ObservableObject
    {
        private const string IMAGE_PATH = "image";

        public string Image { get; }
        public IList<ZHSectionItem> SectionItems { get; }

        public double CurrentScrollX { get; set; }

        public ZHHeaderItem(Header header)
        {
            var url = header?.ContentPage?.Content?.FirstOrDefault()?.Content?.ContentFields?.FirstOrDefault(c =>
                c != null && c.Path == IMAGE_PATH && c.Media.IsNotNullOrEmpty())?.Media?.FirstOrDefault().Url;

            Image = RouterUtils.GetGraphQLUrlImage(url);

            // One tab per ZH section, in the order of ZHSectionType; the ids are those of the ZH
            // configuration.
            SectionItems = new List<ZHSectionItem>
            {
                new ZHSectionItem(ZHSectionType.Stays, (string)ConfigurationFacade.Configuration.ZH["stayCategoryId"], TextResources.inet_zh_stays),
                new ZHSectionItem(ZHSectionType.CustomerCare, (string)ConfigurationFacade.Configuration.ZH["customerCareSectionId"], TextResources.inet_zh_customer_care),
                new ZHSectionItem(ZHSectionType.Trends, (string)ConfigurationFacade.Configuration.ZH["trendsSectionId"], TextResources.inet_zh_trends),
                new ZHSectionItem(ZHSectionType.Sustainability, (string)ConfigurationFacade.Configuration.ZH["sustainabilitySectionId"], TextResources.inet_zh_sustainability),
                new ZHSectionItem(ZHSectionType.WelcomeHome, (string)ConfigurationFacade.Configuration.ZH["urlWelcomeHome"], TextResources.inet_zh_welcome)
            };
        }

        public void MarkSectionAsSelected(ZHSectionType zhSectionType)
        {
            foreach (var section in SectionItems)
            {
                section.IsSelected = section.ZHSectionType == zhSectionType;
            }
        }

        public ZHSectionType GetCurrentSelectedSection()
        {
            // Falls back to the first tab when nothing is selected.
            return SectionItems.FirstOrDefault(s => s.IsSelected)?.ZHSectionType ?? SectionItems.First().ZHSectionType;
        }
    }
}
