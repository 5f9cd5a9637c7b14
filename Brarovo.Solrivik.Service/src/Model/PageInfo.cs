/*
 * Binds paging state: whether another page exists, the cursor to request it, and a total element
 * count that reads as 0 when missing.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
	public class PageInfo
	{
		[JsonProperty("hasNextPage")]
		public bool HasNextPage{ get; set; }

		[JsonProperty("nextCursor")]
		public string NextCursor { get; set; }

		[JsonProperty("totalElements")]
		public int TotalElements { get; set; }
	}
}
