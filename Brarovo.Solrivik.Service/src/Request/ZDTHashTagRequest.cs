/*
 * Looks up one tag by id or by name, returning its id, name, appearance count, site id and whether
 * it is followed.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
	public class ZDTHashTagRequest : GraphQLRequest
    {
        public string TagId { get; set; }
        public string TagName { get; set; }

        public override string Query
        {
			get
			{
                return @"query($tagId:String!,$tagName:String!)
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
            }
        }

		public override object Variables { get => new { tagId = TagId, tagName = TagName }; }

		/// <summary>
		/// Null becomes empty, the name is lower-cased, and when both values are given the id wins.
		/// For example ("7", "News") sends tagId "7" and tagName "".
		/// </summary>
		public ZDTHashTagRequest(string tagId, string tagName)
        {
            TagId = string.IsNullOrEmpty(tagId) ? string.Empty : tagId;
            TagName = string.IsNullOrEmpty(tagName) ? string.Empty : tagName.ToLower();

            if (!string.IsNullOrEmpty(TagId) && !string.IsNullOrEmpty(TagName))
            {
                TagName = string.Empty;
            }
        }
	}
}
