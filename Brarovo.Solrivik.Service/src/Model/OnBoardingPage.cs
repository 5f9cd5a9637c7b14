using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	/// <summary>
	/// Wraps the "nodes" array of onboarding items.
	/// </summary>
	public class OnBoardingPage
	{
		//Json Serializing from Json--Leave as is
		[JsonProperty("nodes")]
		public IList<OnBoarding> OnBoarding { get; set; }
	}
}
