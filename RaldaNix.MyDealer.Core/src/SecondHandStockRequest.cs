using System.Collections.Generic;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Paging query for stock or second-hand cars, with the chosen filters sent as JSON.
    /// </summary>
    public class SecondHandStockRequest : BaseRequest
    {
        [RequestKey("offset")]
        public int Offset { get; set; }

        [RequestKey("results")]
        public int NumberOfResults { get; set; }

        [RequestKey("type")]
        public FilterType Type { get; set; }

        [RequestKey("filters")]
        public List<FilterParam> Filters { get; set; }

        public SecondHandStockRequest(string appId, int offset, int numberOfResults, FilterType type, List<FilterParam> filters = null) : base(appId)
        {
            Offset = offset;
            NumberOfResults = numberOfResults;
            Type = type;
            Filters = filters;
        }
    }
}
