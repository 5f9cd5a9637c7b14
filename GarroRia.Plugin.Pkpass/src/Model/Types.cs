namespace GarroRia.Plugin.Pkpass.Model
{
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;

    [GeneratedCode("NJsonSchema", "5.18.6170.22062")]
    public enum BarcodeFormat
    {
        [EnumMember(Value = "PKBarcodeFormatQR")]
        PKBarcodeFormatQR = 0,

        [EnumMember(Value = "PKBarcodeFormatPDF417")]
        PKBarcodeFormatPDF417 = 1,

        [EnumMember(Value = "PKBarcodeFormatAztec")]
        PKBarcodeFormatAztec = 2,

        [EnumMember(Value = "PKBarcodeFormatCode128")]
        PKBarcodeFormatCode128 = 3,
    }

    [GeneratedCode("NJsonSchema", "5.18.6170.22062")]
    public enum DataDetectorType
    {
        [EnumMember(Value = "PKDataDetectorTypePhoneNumber")]
        PKDataDetectorTypePhoneNumber = 0,

        [EnumMember(Value = "PKDataDetectorTypeLink")]
        PKDataDetectorTypeLink = 1,

        [EnumMember(Value = "PKDataDetectorTypeAddress")]
        PKDataDetectorTypeAddress = 2,

        [EnumMember(Value = "PKDataDetectorTypeCalendarEvent")]
        PKDataDetectorTypeCalendarEvent = 3,
    }

    [GeneratedCode("NJsonSchema", "5.18.6170.22062")]
    public enum TextAlignment
    {
        [EnumMember(Value = "PKTextAlignmentLeft")]
        PKTextAlignmentLeft = 0,

        [EnumMember(Value = "PKTextAlignmentCenter")]
        PKTextAlignmentCenter = 1,

        [EnumMember(Value = "PKTextAlignmentRight")]
        PKTextAlignmentRight = 2,

        [EnumMember(Value = "PKTextAlignmentNatural")]
        PKTextAlignmentNatural = 3,
    }
}
