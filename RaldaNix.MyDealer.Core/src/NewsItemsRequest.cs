using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Paging query for news. Offset and NumberOfResults go out under the "offset" and "results"
    /// keys.
    /// </summary>
    public class NewsItemsRequest : BaseRequest
    {
        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <value>The offset.</value>
        [RequestKey("offset")]
        public int Offset { get; set; }

        /// <summary>
        /// Gets the number of results.
        /// </summary>
        /// <value>The number of results.</value>
        [RequestKey("results")]
        public int NumberOfResults { get; set; }

        /// <summary>
        /// Gets the filter.
        /// </summary>
        /// <value>The filter.</value>
        [RequestKey("filter")]
        public string Filter { get; set; }


        /// <summary>
        /// When filter is null the request has no filter value.
        /// </summary>
        public NewsItemsRequest(int offset, int numberOfResults, string filter = null)
        {
            Offset = offset;
            NumberOfResults = numberOfResults;
            Filter = filter;
        }
    }
}
