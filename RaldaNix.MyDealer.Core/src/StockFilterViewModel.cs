/*
 * Stock filter screen that reuses the second-hand filter and changes only how the chosen filters
 * are sent.
 */
using Xamarin.Forms;
using Acr.UserDialogs;

namespace RaldaNix.MyDealer.Core
{
    public class StockFilterViewModel : SecondHandFilterViewModel
    {
        public StockFilterViewModel(IModelFacade modelFacade) : base(modelFacade)
        {
        }

        protected override void ApplyFilter()
        {
            // AddPriceFilter runs first, so the price filter is added to _idsToAdd before the
            // count check.
            var priceFilterActive = AddPriceFilter();

            // The screen closes only when there is a filter id or an active price filter.
            // Otherwise an alert is shown and the modal stays open.
            if (_addedFilterIds.Count > 0 | priceFilterActive)
            {
                MessagingCenter.Send(this, "StockFiltered", _idsToAdd);
                CloseModal(this);
            }
            else
            {
                UserDialogs.Instance.Alert(Translations.FiltersEmpty);
            }
        }
    }
}
