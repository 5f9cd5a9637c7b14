/*
 * Asks for the number of contents across the two structures configured under postStructureId and
 * postCommercialStructureId, optionally restricted to one author.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
	public class ZDTPostCountRequest : GraphQLRequest
    {
        public string[] StructureListId { get; private set; }
        public string AuthorId { get; }

        public override string Query
        {
			get
			{
                return @"query ($structureListId: [String!], $authorId: String) {
                          countContents(searchTerms: {structureListId: $structureListId, authorId: $authorId})
                        }";
            }
        }

        public override object Variables { get => new { structureListId = StructureListId, authorId = AuthorId }; }


        /// <summary>
        /// With no author id, authorId is sent as null, which the nullable $authorId declaration
        /// allows, and the search terms then carry no author value.
        /// </summary>
        public ZDTPostCountRequest(string authorId = null)
        {
            AuthorId = authorId;

            StructureListId = new string[] { ConfigurationFacade.Configuration.ZDT["postStructureId"].ToString(),
                ConfigurationFacade.Configuration.ZDT["postCommercialStructureId"].ToString() };
        }
	}
}
