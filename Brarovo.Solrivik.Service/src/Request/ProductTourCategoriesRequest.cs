/*
 * Builds a query for up to 20 content nodes of the product tour category structure, whose id comes
 * from the ProductTour configuration section at construction. Each node returns its id and its
 * categories with priority. Its content fields come back as text values, as media (image, video or
 * document) with URLs and MIME types, or as groups whose nested fields may also be HTML or carry
 * media dimensions.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class ProductTourCategoriesRequest : GraphQLRequest
    {
        #region Properties
        public String StructureId { get; }

        public override string Query
        {
            get
            {
                // Count and offset are fixed in the query text at 20 and 0, so nodes after the
                // twentieth are not fetched and this request has no paging.
                return @"query ($structureId: String!) {
   contents(count: 20, offset: 0, searchTerms: {structureId: $structureId}) {
    nodes {
      id
      categories{
        id
        priority
      }
      contentVersionScope {
        contentFields {
          ... on ContentFieldText {
            path
            value
          }
          ... on ContentFieldMedia {
            path
            media {
              ... on Image {
                id
                url
                mediaVersions {
                  mimetype
                }
              }
              ... on Video {
                url
                mediaVersions {
                  mimetype
                }
              }
              ... on Document {
                id
                path
                url
                mediaVersions {
                  mimetype
                }
              }
            }
          }
          ... on ContentFieldGroup {
            path
            contentFields {
              __typename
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
                    id
                    url
                    height
                    width
                    mediaVersions {
                      mimetype
                    }
                  }
                  ... on Video {
                    id
                    url
                    height
                    width
                    mediaVersions {
                      mimetype
                    }
                  }
                  ... on Document {
                    id
                    path
                    url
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
  }
}
";
            }
        }

        public override object Variables
        {
            get
            {
                // Only structureId is sent, matching the single variable the query declares.
                return new
                {
                    structureId = this.StructureId
                };
            }
        }
        #endregion

        public ProductTourCategoriesRequest() : base()
        {
            // The ProductTour section must cast to Dictionary<string, object>, or an
            // InvalidCastException is thrown. A missing categoryStructureId key throws
            // KeyNotFoundException and a null value a NullReferenceException, all when the object
            // is created. ProductTourSearchRequest reads the same key.
            this.StructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.ProductTour)["categoryStructureId"].ToString();
        }
    }
}
