/*
 * Builds a query for up to 20 FAQ content nodes, each returned with its id and the path and value
 * of its text and HTML fields. The structure id is read once, at construction, from the
 * ProductTour configuration under the key faqStructureid.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class ProductTourFAQsRequest: GraphQLRequest
    {
        #region Properties

        public String StructureId { get;}

        public override string Query
        {
            get
            {
                // Fields of other types match neither fragment and come back without path or
                // value.
                return @"query ($structureId: String!) {
                          contents(count: 20, offset: 0, searchTerms: {structureId: $structureId}) {
                            nodes {
                              id
                              contentVersionScope {
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }
                                  ... on ContentFieldHtml {
                                    path
                                    value
                                  }                               
                                }
                              }
                            }
                          }
                        }";
            }
        }

        public override object Variables
        {
            get
            {
                return new
                {
                    structureId = this.StructureId
                };
            }
        }

        #endregion
        public ProductTourFAQsRequest(): base()
        {
            // The key is spelled faqStructureid with a lowercase final id, the same spelling
            // ProductTourSearchRequest uses; any other spelling is a different dictionary key and
            // throws KeyNotFoundException here.
            this.StructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.ProductTour)["faqStructureid"].ToString();
        }
    }
}
