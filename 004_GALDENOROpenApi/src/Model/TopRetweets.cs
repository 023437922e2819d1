/*
 * Holds a JSON record pairing two counts with a status object, using Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace GALDENOR.Open.Api.Model
{
    /// <summary>
    /// Only members marked with JsonProperty are serialized.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TopRetweets
    {
        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("retweet_count")]
        public int RetweetCount { get; set; }

        [JsonProperty("status")]
        public Statues Status { get; set; }
    }
}
