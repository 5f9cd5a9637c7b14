/*
 * Wraps a nodes array of LogisticaMenu items as an indexable list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	public class LogisticaMenuPage
	{
		[JsonProperty("nodes")]
		public IList<LogisticaMenu> Items { get; set; }
	}
}
