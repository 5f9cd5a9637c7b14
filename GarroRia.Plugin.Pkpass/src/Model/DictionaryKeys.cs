using System.Collections.ObjectModel;
using System.Linq;
using GarroRia.Plugin.Pkpass.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace GarroRia.Plugin.Pkpass.Model
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "5.18.6170.22062")]
    public class DictionaryKeys 
    {
        [Newtonsoft.Json.JsonProperty("auxiliaryFields", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ObservableCollection<DictionaryKey> AuxiliaryFields { get; set; } = new ObservableCollection<DictionaryKey>();

        [Newtonsoft.Json.JsonProperty("backFields", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ObservableCollection<DictionaryKey> BackFields { get; set; } = new ObservableCollection<DictionaryKey>();

        [Newtonsoft.Json.JsonProperty("headerFields", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ObservableCollection<DictionaryKey> HeaderFields { get; set; } = new ObservableCollection<DictionaryKey>();

        [Newtonsoft.Json.JsonProperty("primaryFields", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ObservableCollection<DictionaryKey> PrimaryFields { get; set; } = new ObservableCollection<DictionaryKey>();

        [Newtonsoft.Json.JsonProperty("secondaryFields", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ObservableCollection<DictionaryKey> SecondaryFields { get; set; } = new ObservableCollection<DictionaryKey>();

        public bool IsEmpty => AuxiliaryFields.Any() || BackFields.Any() || HeaderFields.Any() || PrimaryFields.Any() || SecondaryFields.Any();



        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static DictionaryKeys FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DictionaryKeys>(data);
        }
    }
}
