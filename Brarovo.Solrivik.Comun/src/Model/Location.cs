/*
 * Resolves a country code into a Baidu flag and a domain, both read from the General section of
 * the shared configuration at construction; CreateDefaultLocation builds one from the device's
 * localized country.
 */
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Model
{
    public class Location
    {
        private bool isChineseApk;

        public string Country { get; private set; }

        public bool IsBaiduApp { get; private set; }

        public string Domain { get; private set; }

        public Location(string country)
        {
            this.isChineseApk = false;
            this.Country = country;
            // IsBaiduApp must be set before GetDomain runs, since GetDomain reads it to choose the
            // cn entry over the com entry.
            this.IsBaiduApp = this.IsBaidu();
            this.Domain = this.GetDomain();
        }

        private string GetDomain()
        {
            var domain = (string)Services.ConfigurationFacade.Configuration.General["com"];

            if (this.IsBaiduApp)
            {
                domain = (string)Services.ConfigurationFacade.Configuration.General["cn"];
            }

            return domain;
        }

        private bool IsBaidu()
        {
            var countriesCn = (JArray)Services.ConfigurationFacade.Configuration.General["countriesCn"];
            // Compares the upper-cased country exactly with each countriesCn entry; a null country
            // yields null, which equals no entry.
            return this.isChineseApk || countriesCn.Any(c => c.ToString().Equals(this.Country?.ToUpper()));
        }

        public static Location CreateDefaultLocation()
        {
            return new Location(LocalizeService.GetCountry());
        }
    }
}
