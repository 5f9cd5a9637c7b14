using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	/// <summary>
	/// Wraps the "nodes" array of onboarding items in a paged reply.
	/// </summary>
	public class ISOnBoardingPageData
	{
		//Json Serializing from Json--Leave as is
		[JsonProperty("nodes")]
		public IList<ISOnBoarding> OnBoarding { get; set; }
	}
}
