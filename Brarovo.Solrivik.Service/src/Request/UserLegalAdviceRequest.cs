/*
 * Builds a GraphQL query listing the current user's legal advices. Each entry includes whether it
 * was accepted, its site, country, language and version data, the linked media url, and the type
 * of the underlying legal advice. The query takes no arguments. This class overrides only `Query`
 * and adds no variables of its own. The ids returned here are the kind of values
 * `AcceptUserLegalAdviceRequest` sends back as accepted.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class UserLegalAdviceRequest : GraphQLRequest
    {
        public override string Query => @"query {
                          userLegalAdvices {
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
                            }
                            legalAdvice {
                              id
                              typeId
                              typeDescription
                            }
                          }
                        }
                        ";
    }
}
