/*
 * JSON settings holding one structure id, read from the "structureId" key.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
	public class HomeCardsGeco
	{
		[JsonProperty("structureId")]
		public string StructureId { get; set; }
	}
}
