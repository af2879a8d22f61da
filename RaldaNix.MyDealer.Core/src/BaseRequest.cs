/*
 * Request payload base that carries the app identifier, tagged with RequestKey "identifier".
 */
using RaldaNix.MyDealer.Core;

namespace RaldaNix.MyDealer.Core
{
    public class BaseRequest
    {
        [RequestKey("identifier")]
        public string AppId { get; set; }

        public BaseRequest()
        {
            
        }

        public BaseRequest(string appId)
        {
            AppId = appId;
        }
    }
}
