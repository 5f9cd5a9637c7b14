namespace GarroRia.Plugin.Pkpass.Model
{
    using Newtonsoft.Json;

    using System.Linq;
    using System.Collections.Generic;

    [JsonObject(MemberSerialization.OptIn)]
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "5.18.6170.22062")]
    public class PassBook
    {
        [JsonProperty("authenticationToken", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string AuthenticationToken { get; set; }

        [JsonProperty("backgroundColor", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string BackgroundColor { get; set; }

        [JsonProperty("barcode", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public Barcode Barcode { get; set; } = new Barcode();

        [JsonProperty("barcodes", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.List<Barcode> Barcodes { get; set; } = new System.Collections.Generic.List<Barcode>();

        [JsonProperty("boardingPass", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public DictionaryKeys BoardingPass { get; set; } = new DictionaryKeys();

        private DictionaryKeys keys;
		public DictionaryKeys Keys => keys ?? (keys = new[] { BoardingPass, Coupon, EventTicket, Generic, StoreCard }.First(i => i.IsEmpty));

        [JsonProperty("coupon", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public DictionaryKeys Coupon { get; set; } = new DictionaryKeys();

        [JsonProperty("description", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty("eventTicket", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public DictionaryKeys EventTicket { get; set; } = new DictionaryKeys();

        [JsonProperty("expirationDate", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? ExpirationDate { get; set; }

        [JsonProperty("foregroundColor", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string ForegroundColor { get; set; }

        [JsonProperty("formatVersion", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int FormatVersion { get; set; }

        [JsonProperty("generic", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public DictionaryKeys Generic { get; set; } = new DictionaryKeys();

        [JsonProperty("labelColor", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string LabelColor { get; set; }

        [JsonProperty("locations", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.ObjectModel.ObservableCollection<Anonymous> Locations { get; set; } = new System.Collections.ObjectModel.ObservableCollection<Anonymous>();

        [JsonProperty("logoText", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string LogoText { get; set; }

        [JsonProperty("organizationName", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string OrganizationName { get; set; }

        [JsonProperty("passTypeIdentifier", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string PassTypeIdentifier { get; set; }

        [JsonProperty("relevantDate", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime? RelevantDate { get; set; }

        [JsonProperty("serialNumber", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string SerialNumber { get; set; }

        [JsonProperty("storeCard", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public DictionaryKeys StoreCard { get; set; } = new DictionaryKeys();

        [JsonProperty("teamIdentifier", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string TeamIdentifier { get; set; }

        [JsonProperty("webServiceURL", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string WebServiceURL { get; set; }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static PassBook FromJson(string data)
        {
            return JsonConvert.DeserializeObject<PassBook>(data);
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "5.18.6170.22062")]
    public class Anonymous
    {

        [JsonProperty("latitude", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public double Latitude { get; set; }

        [JsonProperty("longitude", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public double Longitude { get; set; }

        [JsonProperty("relevantText", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string RelevantText { get; set; }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static Anonymous FromJson(string data)
        {
            return JsonConvert.DeserializeObject<Anonymous>(data);
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "5.18.6170.22062")]
    public class DeviceUpdates
    {
        [JsonProperty("lastUpdated", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string LastUpdated { get; set; }

        [JsonProperty("serialNumbers", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.ObjectModel.ObservableCollection<string> SerialNumbers { get; set; } = new System.Collections.ObjectModel.ObservableCollection<string>();

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static DeviceUpdates FromJson(string data)
        {
            return JsonConvert.DeserializeObject<DeviceUpdates>(data);
        }
    }
}
