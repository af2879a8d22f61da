using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Request for a single news entry. DetailId has no RequestKey attribute, unlike the fields of
    /// NewsItemsRequest.
    /// </summary>
    public class NewsDetailRequest : BaseRequest
    {
        /// <summary>
        /// Gets the news identifier.
        /// </summary>
        /// <value>The news identifier.</value>
        public int DetailId { get; set; }

        public NewsDetailRequest(int detailId)
        {
            DetailId = detailId;
        }
    }
}
