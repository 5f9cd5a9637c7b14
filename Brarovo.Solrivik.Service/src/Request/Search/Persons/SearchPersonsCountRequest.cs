/*
 * Asks the GraphQL countPerson field how many people match a name; SearchTerm is set by the caller
 * and sent as searchTerms.name, with no paging.
 */
using Brarovo.Solrivik.Comun.Model;


namespace Brarovo.Solrivik.Service.Request.Search.Persons
{

	public class SearchPersonsCountRequest : GraphQLRequest
	{
		public string SearchTerm { get; set; }
		public override string Query => @"query($searchTerms:PersonSearchInput)
                                        {
                                            countPerson(searchTerms:$searchTerms)
                                        }";

		public override object Variables => new
		{
			searchTerms = new
			{
				name = SearchTerm,

			}
		};
	}

}
