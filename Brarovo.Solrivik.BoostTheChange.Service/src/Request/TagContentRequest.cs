/*
 * Builds a GraphQL mutation that submits a tag by name and reads back the id and name the server
 * returns.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
	public class TagContentRequest :GraphQLRequest
    {
        public string Name { get; set; }

        public override string Query        {
		         get
		         {
			         return @"mutation($tag:TagInput!) {
                          tag(tag:$tag) {
 	                        id
                            name
                          }
                        }";
		         }
        }

		public override object Variables		{
		         get
		         {
			         
					 // The nested anonymous object gives the tag then name shape that the $tag
					 // TagInput variable expects, with only a name set; Name stays publicly
					 // settable until the request is sent.
					 return new { tag = new { name = this.Name } };
		         }
		}
        
        public TagContentRequest(string name)
        {
            this.Name = name;
        }
	}
}
