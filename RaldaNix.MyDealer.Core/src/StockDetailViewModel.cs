/*
 * Stock vehicle detail screen that keeps all second-hand detail behavior unchanged.
 */
using MvvmCross.Platform;

namespace RaldaNix.MyDealer.Core
{
    public class StockDetailViewModel : SecondHandDetailViewModel
    {
        public StockDetailViewModel(IModelFacade modelFacade) : base(modelFacade)
        {
        }
    }
}
