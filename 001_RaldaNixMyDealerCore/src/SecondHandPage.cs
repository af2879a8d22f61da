namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// The second-hand cars share the stock page; the view model says which list it shows.
    /// </summary>
    public class SecondHandPage : StockPage
    {
    }
}
