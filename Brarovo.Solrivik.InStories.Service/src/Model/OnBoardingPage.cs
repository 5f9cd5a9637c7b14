/*
 * JSON wrapper holding the onboarding entries read from the nodes key.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class OnBoardingPage
    {
        [JsonProperty("nodes")]
        public IList<OnBoarding> OnBoarding { get; set; }
    }
}
