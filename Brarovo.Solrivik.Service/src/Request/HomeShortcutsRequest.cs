/*
 * Builds a paged GraphQL listing of home shortcut contents, taking the structure id from the Home
 * configuration section at construction. Each node returns only its id and the text values and
 * image URLs of its fields. Count and Offset have private setters, so paging moves only through
 * Reset and IncrementPage.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System;

namespace Brarovo.Solrivik.Service.Request
{
	public class HomeShortcutsRequest : GraphQLRequest
	{
		public string StructureId { get; private set; }
		public int Count { get; private set; }
		public int Offset { get; private set; }


		public override string Query =>
			@"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {
                              id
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
                                        url
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

		/// <summary>
		/// count and offset are sent as strings, for example "0" for the first page.
		/// </summary>
		public override object Variables => new
		{
			structureId = StructureId,
			count = Count.ToString(),
			offset = Offset.ToString(),
		};

		public HomeShortcutsRequest()
		{
			StructureId = ConfigurationFacade.Configuration.Home["shortcutsStructureId"].ToString();
			Count = GenericUtils.GetPageSize();
			Offset = 0;
		}

		/// <summary>
		/// Rereads the page size and restarts at offset 0.
		/// </summary>
		public void Reset()
		{
			Count = GenericUtils.GetPageSize();
			Offset = 0;
		}

		/// <summary>
		/// With a page size of 20, the offsets run 0, 20, 40.
		/// </summary>
		public void IncrementPage()
		{
			Offset += Count;
		}
	}
}
