using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrataRen.Framework.Services.ABTest
{
	/// <summary>The A/B test the player is registered to, its variant and the variant's settings.</summary>
	public class RegisteredABTest
	{
		public string TestName;
		public string VariantName;

		[JsonProperty("VariantData")]
		public Dictionary<string, object> VariandDataAsDict;
	}
}
