/*
 * Builds the query for legal advice records, returning for each its acceptance flag, site,
 * country, language, version, media file and advice type; OnlyNotAccepted is passed to the
 * onlyNotAccepted argument of the query.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class UserLegalAdviceRequest :GraphQLRequest
    {
        #region Properties
        /// <summary>
        /// Public setter, so the same instance can switch between all records and only not-accepted
        /// ones before it is sent.
        /// </summary>
        public bool OnlyNotAccepted { get; set; }

        public override string Query => @"query ($onlyNotAccepted: Boolean) {
                          userLegalAdvices(onlyNotAccepted: $onlyNotAccepted) {
                            id
                            accepted
                            userId
                            siteId
                            countryId
                            language
                            legalAdviceId
                            versionId
                            version
                            mediaId
                            media {
                              id
                              url
                              path
                            }
                            legalAdvice{
                              id
                              typeId
                              typeDescription
                            }
                          }
                        }";

        /// <summary>
        /// Sent as a plain bool, matching the Boolean type declared in the query.
        /// </summary>
        public override object Variables =>
            new
            {
                onlyNotAccepted=OnlyNotAccepted
            };
        #endregion

        #region Constructor
        public UserLegalAdviceRequest(bool onlyNotAccepted)
        {
            OnlyNotAccepted = onlyNotAccepted;
        }
        #endregion
    }
}
