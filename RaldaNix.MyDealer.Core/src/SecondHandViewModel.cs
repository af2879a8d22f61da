/*
 * Overview list for second-hand items: on construction it subscribes to "SecondHandFiltered"
 * messages from SecondHandFilterViewModel and refreshes the view with the received list of integer
 * pairs.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;

namespace RaldaNix.MyDealer.Core
{
    public class SecondHandViewModel : BaseFilterOverviewViewModel
	{
        public override FilterType FilterType => FilterType.SecondHand;

		public SecondHandViewModel(IModelFacade modelFacade) : base(modelFacade)
		{
			MessagingCenter.Subscribe<SecondHandFilterViewModel, List<Tuple<int, int>>>(this, "SecondHandFiltered", async (sender, itemList) =>
			{
			    await RefreshView(itemList);
			});
        }
	}
}
