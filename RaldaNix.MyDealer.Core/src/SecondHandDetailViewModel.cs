/*
 * Loads one second-hand car by vehicle id and splits its data for the detail view. LoadDetail
 * takes the price from the dynamic details, copies the image list, and builds Specifications from
 * the static details followed by the remaining dynamic details, skipping entries with a null
 * value. Detail is set last. The images command opens an image carousel with the whole image list
 * as JSON and the tapped image. When the fetch returns null, only the busy indicator changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Detail of one second-hand car; StockDetailViewModel is the same for stock cars.
    /// </summary>
    public class SecondHandDetailViewModel : MvxBaseViewModel
    {
        CarDetail _detail;
        string _price;
        ObservableCollection<string> _images = new ObservableCollection<string>();
        ObservableCollection<Tuple<string, string>> _specifications = new ObservableCollection<Tuple<string, string>>();
        bool _showActivityIndicator;
        MvxCommand<string> _showImagesCommand;

        public SecondHandDetailViewModel(IModelFacade modelFacade) : base(modelFacade)
        {
        }

        public string TextTechnicalSpecifications => Translations.TechnicalSpecifications;

        public CarDetail Detail
        {
            get { return _detail; }
            set { SetProperty(ref _detail, value); }
        }

        /// <summary>
        /// The dynamic detail with Id 12.
        /// </summary>
        public string Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public ObservableCollection<string> Images
        {
            get { return _images; }
            set { SetProperty(ref _images, value); }
        }

        /// <summary>
        /// (title, value) pairs of the details and the other dynamic details.
        /// </summary>
        public ObservableCollection<Tuple<string, string>> Specifications
        {
            get { return _specifications; }
            set { SetProperty(ref _specifications, value); }
        }

        public bool ShowActivityIndicator
        {
            get { return _showActivityIndicator; }
            set { SetProperty(ref _showActivityIndicator, value); }
        }

        public ICommand ShowImagesCommand => _showImagesCommand = _showImagesCommand ?? new MvxCommand<string>(ShowImages);

        public void Init(int titleId, int vehicleId)
        {
            SetTitle(titleId);
            LoadDetail(vehicleId);
        }

        protected override void SetBusy(bool busy)
        {
            ShowActivityIndicator = busy;
        }

        async void LoadDetail(int vehicleId)
        {
            SetBusy(true);
            var detail = await _modelFacade.FetchSecondHandStockDetail(vehicleId);
            if (detail != null)
            {
                var dynamicDetails = detail.DynamicDetails ?? Enumerable.Empty<CarDetailKVItem>();
                // LastOrDefault means that with two entries of id 12 the later one wins; with
                // none, Price becomes null.
                Price = dynamicDetails.LastOrDefault(d => d.Id == 12)?.Value;
                Images = new ObservableCollection<string>(detail.Images ?? Enumerable.Empty<string>());
                // Example: details [(Make, X)] and dynamic details [(12, Price, 9000), (5, Doors,
                // null), (7, Colour, Red)] give [(Make, X), (Colour, Red)]; id 12 is left out and
                // the null value is dropped.
                Specifications = new ObservableCollection<Tuple<string, string>>(
                    (detail.Details ?? Enumerable.Empty<CarDetailKVItem>()).Concat(dynamicDetails.Where(d => d.Id != 12))
                        .Where(d => d.Value != null)
                        .Select(d => Tuple.Create(d.Title, d.Value)));
                Detail = detail;
            }
            SetBusy(false);
        }

        void ShowImages(string selectedImage)
        {
            // The image list goes to the navigation parameters as a JSON string, and selectedImage
            // is passed on as given.
            ShowViewModel<ImageCarouselViewModel>(new { imagesToShow = JsonConvert.SerializeObject(Images), selectedImage });
        }
    }
}
