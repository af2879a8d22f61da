namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Asks for one stock or second-hand car by its id.
    /// </summary>
    public class SecondHandStockDetailRequest : BaseRequest
    {
        [RequestKey("id")]
        public int Id { get; set; }

        public SecondHandStockDetailRequest(string appId, int id) : base(appId)
        {
            Id = id;
        }
    }
}
