namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCUploadObservationPage : BCUploadObservationPageXaml
    {
    }
}
