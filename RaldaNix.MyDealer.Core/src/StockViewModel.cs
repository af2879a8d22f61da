/*
 * Stock overview that fixes FilterType to Stock. It reloads its list from the (filter id, value
 * id) pairs sent in each "StockFiltered" message from a StockFilterViewModel.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;

namespace RaldaNix.MyDealer.Core
{
    public class StockViewModel : BaseFilterOverviewViewModel
    {
        public override FilterType FilterType { get { return FilterType.Stock; } }

        public StockViewModel(IModelFacade modelFacade) : base(modelFacade)
        {
            MessagingCenter.Subscribe<StockFilterViewModel, List<Tuple<int, int>>>(this, "StockFiltered", async (sender, itemList) =>
            {
                await RefreshView(itemList);
            });
        }
    }
}
