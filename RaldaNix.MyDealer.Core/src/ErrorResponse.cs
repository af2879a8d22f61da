#region using

using Newtonsoft.Json;

#endregion

namespace RaldaNix.MyDealer.Core
{
	/// <summary>
	/// Class represents the error response coming from the backend
	/// </summary>
	public class ErrorResponse
	{
		#region Public Properties

		/// <summary>
		/// JsonProperty lets Json.NET fill this despite the protected setter.
		/// </summary>
		[JsonProperty("Message")]
		public string Message { get; protected set; }

		#endregion
	}
}
