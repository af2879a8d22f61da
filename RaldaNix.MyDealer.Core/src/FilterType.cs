/*
 * The two vehicle listing kinds, stock and second-hand, offered as a filter choice.
 */
namespace RaldaNix.MyDealer.Core
{
    public enum FilterType
    {
        Stock,
        SecondHand
    }
}
