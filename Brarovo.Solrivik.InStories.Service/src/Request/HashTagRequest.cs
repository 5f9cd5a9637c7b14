/*
 * Builds the query for a single tag, returning its id, name, appearance count, site and whether it
 * is followed.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class HashTagRequest : GraphQLRequest
    {
        #region Properties
        public string TagId { get; set; }
        public string TagName { get; set; }

        public override string Query => @"query($tagId:String!,$tagName:String!)
                {
                  tag(id:$tagId,name:$tagName)
                  {
                    id
                    appearances
                    name
                    siteId
                    isFollowed
                  } 
                }";

        public override object Variables =>
            new
            {
                tagId = TagId,
                tagName = TagName
            };
        #endregion

        #region Constructor
        /// <summary>
        /// Null or empty inputs become empty strings and the name is lower-cased; when both are
        /// given the name is cleared so only the id is sent, e.g. ("t1", "Food") gives TagId "t1"
        /// and TagName "", while (null, "Food") gives "" and "food".
        /// </summary>
        public HashTagRequest(string tagId, string tagName)
        {
            TagId = string.IsNullOrEmpty(tagId) ? string.Empty : tagId;
            TagName = string.IsNullOrEmpty(tagName) ? string.Empty : tagName.ToLower();

            if (!string.IsNullOrEmpty(TagId) && !string.IsNullOrEmpty(TagName))
            {
                TagName = string.Empty;
            }
        }
        #endregion
    }
}
