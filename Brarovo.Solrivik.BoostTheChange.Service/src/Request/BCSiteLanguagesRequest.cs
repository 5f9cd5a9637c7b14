/*
 * Builds a GraphQL query for one site's id, default language and language. The site id is fixed at
 * construction through a private setter and sent as the siteId variable.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
	public class BCSiteLanguagesRequest :GraphQLRequest
    {
        public string SiteId { get; private set; }
        
        public override string Query        {
		         get
		         {
			         return @"query($siteId: String!)
                        {
                            site (id: $siteId) {
                            id
                            defaultLanguage
                            language
                            }
                        }
                        ";
		         }
        }

		public override object Variables		{
		         get
		         {
			         // The member name siteId must match $siteId in the query text, or the
			         // required variable goes unset.
			         return new { siteId = this.SiteId };
		         }
		}
        
        public BCSiteLanguagesRequest(string siteId)
        {
            SiteId = siteId;
        }
	}
}
