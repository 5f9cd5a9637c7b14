/*
 * Result of GetOnboardingPageAsync: the onboarding nodes listed under "nodes".
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCOnBoardingPage
    {
        [JsonProperty("nodes")]
        public IList<BCOnBoarding> OnBoarding { get; set; }
    }
}
