using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Result envelope that also carries the data the server answered.
    /// </summary>
    public class ServerResponse<T> : BaseResponse
    {
        public T Response { get; set; }

        [JsonConstructor]
        public ServerResponse(bool success, T response) : base(success)
        {
            Response = response;
        }

        public ServerResponse(bool success, string errorMessage) : base(success, errorMessage)
        {
        }
    }
}
