/*
 * Builds a query for up to 20 tour content nodes that belong both to the tour structure and to the
 * category id passed to the constructor. The structure id comes from the ProductTour configuration
 * key tourStructureId. Each node returns its id plus text and HTML field values and, for image
 * media only, the URL, id, dimensions and MIME types.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class ProductTourToursRequest : GraphQLRequest
    {
        #region Properties

        public String StructureId { get; }
        public String CategoryId { get; private set; }

        public override string Query
        {
            get
            {
                // Both variables are declared String!, so a null categoryId is rejected by the
                // GraphQL server rather than dropped from the filter. Media other than Image
                // return only __typename.
                return @"query ($structureId: String!, $categoryId: String!) {
                          contents(count: 20, offset: 0, searchTerms: {structureId: $structureId, categoryId: $categoryId}) {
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
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      __typename
                                      ... on Image {
                                        url
                                        id
                                        width
                                        height
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                        ";
            }
        }

        public override object Variables
        {
            get
            {
                // The member names match $structureId and $categoryId in Query.
                return new
                {
                    structureId = this.StructureId,
                    categoryId = this.CategoryId,
                };
            }
        }

        #endregion

        public ProductTourToursRequest(string categoryId) : base()
        {
            // Read at construction: a missing tourStructureId key, or a ProductTour section that
            // is not a Dictionary<string, object>, throws before any request is made.
            this.StructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.ProductTour)["tourStructureId"].ToString();
            this.CategoryId = categoryId;
        }

    }
}
