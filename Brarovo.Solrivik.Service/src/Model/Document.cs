/*
 * Binds one document record whose JSON keys are Spanish to English-named string properties. The
 * comment is stored raw and escaped only when read, and ToString lists every property as
 * name=value pairs.
 */
namespace Brarovo.Solrivik.Service.Model
{
    using Newtonsoft.Json;
    public class Document
    {
		/// <summary>
		/// Holds the C# property name of Comment, not its JSON key comentario.
		/// </summary>
		public const string CommentPropertyName = "Comment";

		private string comment;

		[JsonProperty("codProvincia")]
		public string StateCod{ get; set; }

		[JsonProperty("comentario")]
		public string Comment
		{
			// Each read turns double quotes into backslash-quote without changing
			// the field, so a"b reads as a\"b.
			get { return comment?.Replace("\"", "\\\""); }
			// Only this class and subclasses can assign it in code, yet Newtonsoft still fills it
			// during deserialization because of the JsonProperty attribute.
			protected set { comment = value; }
		}

		[JsonProperty("fechaPaga")]
		public string PayDate { get; set; }

		[JsonProperty("idEmpleado")]
		public string EmployeeId { get; set; }

		[JsonProperty("idSociedad")]
		public string SocietyId { get; set; }

		[JsonProperty("idTipoDocumento")]
		public string DocumentTypeId { get; set; }

		[JsonProperty("paga")]
		public string Pay { get; set; }

		[JsonProperty("tipoContrato")]
		public string ContractType { get; set; }

		/// <summary>
		/// Reads Comment through its getter, so quotes in the stored comment show up as \" in this
		/// text; serialization also reads the getter and writes the escaped form.
		/// </summary>
		public override string ToString() => $"\"StateCod\"={StateCod}, \"Comment\"={Comment}, \"PayDate\"={PayDate}, \"EmployeeId\"={EmployeeId}, \"SocietyId\"={SocietyId}, \"DocumentTypeId\"={DocumentTypeId}, \"Pay\"={Pay}, \"ContractType\"={ContractType}";
    }
}
