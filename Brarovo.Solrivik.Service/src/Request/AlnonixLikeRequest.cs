/*
 * Builds the like mutation for a content item. The constructor stores the content id, and
 * Variables wraps it as contentId inside the $like input. Only the resulting id is requested back.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class AlnonixLikeRequest : GraphQLRequest
    {
        #region Properties
        /// <summary>
        /// Set only in the constructor; the id is stored as given, with no check for null or empty
        /// values.
        /// </summary>
        public String ContentId { get; }

        public override string Query
        {
            get
            {
                return @"mutation ($like: LikeInput) {
                          like(like: $like) {
                            id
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
                    like = new
                    {
                        contentId = this.ContentId
                    }
                };
            }
        }
        #endregion
        public AlnonixLikeRequest(string contentId) : base()
        {
            this.ContentId = contentId;
        }
    }
}
