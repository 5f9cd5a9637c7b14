/*
 * Builds a paged, filtered GraphQL search over board contents. The category filter and search text
 * are fixed at construction, while Count and Offset move through Reset and IncrementPage. Callers
 * page by calling IncrementPage after each page and Reset to start over. Variables is built fresh
 * on each read, so it reflects the current offset. Each node returns its structure id and
 * categories, plus text, HTML, image (with media versions), video and grouped document fields.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System;

namespace Brarovo.Solrivik.Service.Request
{
	public class BoardsRequest : GraphQLRequest
	{
		public int Count { get; private set; }
		public int Offset { get; private set; }
		/// <summary>
		/// Holds zero or one id. An empty array, not null, is sent when no category was given.
		/// </summary>
		public string[] CategoryIds { get; private set; }
		public string SearchText { get; private set; }

		public override string Query =>
		   @"query ($count: Int!, $offset: Int!, $categoryIds: [String!], $searchText: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {categoryIds: $categoryIds, terms: $searchText}) {
                            nodes {
                              structureId
                              id
                              publishDate
                              countComments
                              allowsComments
                              categories {
                                id
                                name
                              }
                              contentVersionScope {
                                id
                                title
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
                                      ... on Image {
                                        id
                                        url
                                        path
                                        mediaVersions {
                                          diskstore
                                          mimetype
                                          version
                                          createDate
                                        }
                                      }
                                      ... on Video {
                                        id
                                        url
                                      }
                                    }
                                  }
                                  ... on ContentFieldGroup {
                                    path
                                    contentFields {
                                      ... on ContentFieldText {
                                        path
                                        value
                                      }
                                      ... on ContentFieldMedia {
                                        path
                                        media {
                                          ... on Document {
                                            id
                                            path
                                            url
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

		/// <summary>
		/// count and offset are sent as strings, so Count 20 becomes "20". categoryIds goes out as
		/// an array.
		/// </summary>
		public override object Variables => new
		{
			count = Count.ToString(),
			offset = Offset.ToString(),
			categoryIds = CategoryIds,
			searchText = SearchText,
		};

		private BoardsRequest(int count, int offset, string categoryId, string searchText)
		{
			Count = count;
			Offset = offset;
			// Null, empty or whitespace category ids become an empty array: " " gives [] while
			// "42" gives ["42"].
			CategoryIds = !string.IsNullOrWhiteSpace(categoryId) ? new string[] { categoryId } : new string[] { };
			SearchText = searchText;
		}

		/// <summary>
		/// Public entry point. It starts at offset 0 with the page size from
		/// GenericUtils.GetPageSize.
		/// </summary>
		public BoardsRequest(string categoryId, string searchText) : this(GenericUtils.GetPageSize(), 0, categoryId, searchText)
		{
		}

		/// <summary>
		/// Rereads the page size, so a changed page size takes effect here. The category filter and
		/// search text are kept.
		/// </summary>
		public void Reset()
		{
			Count = GenericUtils.GetPageSize();
			Offset = 0;
		}

		/// <summary>
		/// Advances by one page: with a page size of 20, offsets run 0, 20, 40. Count is not
		/// changed here, so pages stay contiguous.
		/// </summary>
		public void IncrementPage()
		{
			Offset += Count;
		}
	}
}
