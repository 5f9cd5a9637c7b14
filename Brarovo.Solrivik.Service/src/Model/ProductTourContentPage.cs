/*
 * Wraps a nodes array of ProductTourContent items as an indexable list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	public class ProductTourContentPage
	{
		[JsonProperty("nodes")]
		public IList<ProductTourContent> Content { get; set; }

	}
}
