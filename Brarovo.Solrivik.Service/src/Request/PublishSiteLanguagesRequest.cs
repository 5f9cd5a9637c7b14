/*
 * Builds a query that looks up one site by the id given to the constructor and returns its id,
 * defaultLanguage and language.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class PublishSiteLanguagesRequest : GraphQLRequest
    {
        #region Properties
        public string SiteId { get; private set; }

        public override string Query
        {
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

        public override object Variables
        {
            get
            {
                // SiteId is sent as the required $siteId string. The constructor does not check
                // it, so a null id reaches the server, which rejects null for a String! variable.
                return new
                {
                    siteId = SiteId
                };
            }
        }
        #endregion
        public PublishSiteLanguagesRequest(string siteId) : base()
        {
            this.SiteId = siteId;
        }
    }
}
