/*
 * Request filter for one facility, filled entirely by its constructor from the given id, the
 * current locale and the General group id. It has no JsonProperty attributes, and only Language is
 * lowercased.
 */
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class FacilityDetailFilter
    {
        public long ArticleId { get; set; }

        public string Country { get; set; }

        public string GroupId { get; set; }

        public string Language { get; set; }

        public FacilityDetailFilter (long facilityId)
        {
            ArticleId = facilityId;
            Language = LocalizeService.GetLanguage().ToLower();
            Country = LocalizeService.GetCountry();
            GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString();
        }
    }
}
