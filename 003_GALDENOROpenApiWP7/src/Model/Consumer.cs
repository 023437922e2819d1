/*
 * Holds an OAuth consumer key and secret as a data contract, so DataContractSerializer reads and
 * writes both properties; the constructor sets both.
 */
using System.Runtime.Serialization;

namespace GALDENOR.Open.Api.Model
{
	[DataContract]
	public class Consumer
	{
		public Consumer(string consumerKey, string consumerSecret)
		{
			this.ConsumerKey = consumerKey;
			this.ConsumerSecret = consumerSecret;
		}
		#region ConsumerKey
		[DataMember]
		public string ConsumerKey { get; set; } 
		#endregion

		#region ConsumerSecret
		[DataMember]
		public string ConsumerSecret { get; set; } 
		#endregion 
	}
}
