using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Site header sent to the GraphQL back-end: its name and the site of each module. A module
    /// with its own configuration section takes its site from that section's "siteId"; the rest
    /// are fixed identifiers.
    /// </summary>
    public static class SiteHeadersGlobals
    {
        public const string Name = "siteId";

        /// <summary>
        /// Header that asks for the content of an admin profile; sent with the value "true".
        /// </summary>
        public const string AdminScope = "adminScope";

        /// <summary>
        /// Header that marks the WeShare calls; sent with the value "true".
        /// </summary>
        public const string WeShareHeader = "weshare";

        /// <summary>
        /// Site of the module on screen; the http handler adds it to GraphQL calls that carry no
        /// site header of their own.
        /// </summary>
        public static string CurrentSiteValue { get; set; }

        public static string InetValue => (string)ConfigurationFacade.Configuration.General[ConfigurationKeys.GENERAL_INET_SITE];

        public static string InetWebValue => GetSiteId(ConfigurationFacade.Configuration.InetWeb);

        public static string PublicValue => GetSiteId(ConfigurationFacade.Configuration.Public);

        public static string InstoriesValue => GetSiteId(ConfigurationFacade.Configuration.InStories);

        public static string FashionValue => GetSiteId(ConfigurationFacade.Configuration.Fashion);

        public static string BoardsValue => GetSiteId(ConfigurationFacade.Configuration.Boards);

        public static string TravelInValue => GetSiteId(ConfigurationFacade.Configuration.TravelIn);

        public static string ZHValue => GetSiteId(ConfigurationFacade.Configuration.ZH);

        public static string SAValue => GetSiteId(ConfigurationFacade.Configuration.SA);

        public static string ZDTValue => GetSiteId(ConfigurationFacade.Configuration.ZDT);

        public static string ZCHValue => GetSiteId(ConfigurationFacade.Configuration.ZCH);

        public static string LocalsValue => GetSiteId(ConfigurationFacade.Configuration.LO);

        public static string JournalValue => GetSiteId(ConfigurationFacade.Configuration.Journal);

        public static string ChangemakerValue => GetSiteId(ConfigurationFacade.Configuration.Changemaker);

        public static string JoinLifeValue => GetSiteId(ConfigurationFacade.Configuration.JoinLife);

        public static string BoostTheChangeValue => GetSiteId(ConfigurationFacade.Configuration.BoostTheChange);

        public static string AlnonixValue => GetSiteId(ConfigurationFacade.Configuration.Alnonix);

        public static string ArteixoLifeValue => GetSiteId(ConfigurationFacade.Configuration.ArteixoLife);

        public static string EuSouValue => GetSiteId(ConfigurationFacade.Configuration.EuSou);

        public static string FranchiseesValue => GetSiteId(ConfigurationFacade.Configuration.Franchisees);

        public static string LogisticsLifeValue => GetSiteId(ConfigurationFacade.Configuration.LogisticsLife);

        public static string RenvalorValue => GetSiteId(ConfigurationFacade.Configuration.Renvalor);

        public static string StradiPeopleValue => GetSiteId(ConfigurationFacade.Configuration.StradiPeople);

        public const string BoostYourPowerCadenasValue = "boostyourpowercadenas";

        public const string ChangemakerCadenasValue = "changemakercadenas";

        public const string LogisticaValue = "logistica";

        public const string TripsValue = "trips";

        public const string WeCareYouValue = "wecareyou";

        public const string TypeNotificationValue = "notifications";

        private static string GetSiteId(Dictionary<string, object> section)
        {
            return (string)section["siteId"];
        }
    }
}
