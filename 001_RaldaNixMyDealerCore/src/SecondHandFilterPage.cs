namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// The second-hand filters share the stock filter page.
    /// </summary>
    public class SecondHandFilterPage : StockFilterPage
    {
    }
}
