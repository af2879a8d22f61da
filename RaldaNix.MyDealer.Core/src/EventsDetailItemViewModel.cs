/*
 * Holds the display state for one event's detail view. SetContext copies an EventDetailItem into
 * bindable properties, and ClearData empties them again. The view wires its SizeChanged event to
 * SizeChangedCommand. Its handler turns the new width into image tile sizes and a total height for
 * the image grid, using idiom-dependent columns and margins. Tapping an image runs
 * ItemSelectedCommand, which navigates to the carousel with the whole image list, and
 * SaveEventCommand hands the stored item to the platform service's calendar call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RaldaNix.MyDealer.Core.Models.Events;
using RaldaNix.MyDealer.Core.Services.Interfaces;
using Quavirel.Plugin.Device;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    public class EventsDetailItemViewModel : MvxBaseViewModel
    {
        private const int ImageHeight = 150;
        private const int RowSpacing = 10;
        /// <summary>
        /// Subtracted from the width on non-phone idioms before the rest is divided among the
        /// columns.
        /// </summary>
        private const int HorizontalMarginAndColumnSpacing = 160;
        /// <summary>
        /// Matches the 30-unit left and right margins that ImageGridMargin uses on phones.
        /// </summary>
        private const int PhoneHorizontalMargin = 60;
        /// <summary>
        /// Added once to the grid height after all rows are summed.
        /// </summary>
        private const int ExtraMargin = 15;

        private string _htmlBody;
        public string TextReadMore { get { return Translations.ReadMore; } }

        public string SaveEventButtonText { get { return Translations.SaveEventButtonText; } }
        public string HtmlBody
        {
            get { return _htmlBody; }
            set { SetProperty(ref _htmlBody, value); }
        }

        private string _headerImg;
        public string HeaderImg
        {
            get { return _headerImg; }
            set { SetProperty(ref _headerImg, value); }
        }

        private string _subtitle;
        public string Subtitle
        {
            get { return _subtitle; }
            // Null stays null through the conditional calls; otherwise the value passes through
            // Remove for the opening and closing paragraph tags before being stored.
            set { SetProperty(ref _subtitle, value?.Remove("<p>")?.Remove("</p>")); }
        }

        private List<string> _images;
        public List<string> Images
        {
            get { return _images; }
            set { SetProperty(ref _images, value); }
        }

        /// <summary>
        /// Starting tile width, kept whenever a size change reports a width of zero or less, so the
        /// height is then derived from the last known width.
        /// </summary>
        private double _imageSizeWidth = 250;
        public double ImageSizeWidth
        {
            get { return _imageSizeWidth; }
            set { SetProperty(ref _imageSizeWidth, value); }
        }

        private double _imageSizeHeight = 150;
        public double ImageSizeHeight
        {
            get { return _imageSizeHeight; }
            set { SetProperty(ref _imageSizeHeight, value); }
        }

        private double _heightRequest = 300;
        public double HeightRequest
        {
            get { return _heightRequest; }
            set { SetProperty(ref _heightRequest, value); }
        }

        public Thickness ImageGridMargin
        {
            get
            {
                if (IsPhone)
                {
                    return new Thickness(30, 20, 30, 0);
                }

                return new Thickness(50, 20, 50, 0);
            }
        }

        public bool IsPhone
        {
            get
            {
                return Device.Idiom == TargetIdiom.Phone;
            }
        }

        private MvxCommand<string> _itemSelectedCommand;
        public ICommand ItemSelectedCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                _itemSelectedCommand = _itemSelectedCommand ?? new MvxCommand<string>(OpenImageCarouselView);
                return _itemSelectedCommand;
            }
        }

        private readonly IPlatformService _platformService;

        public EventsDetailItemViewModel(
            IModelFacade modelFacade,
            IPlatformService platformService)
            : base(modelFacade)
        {
            _platformService = platformService;
        }

        private EventDetailItem _detailItem;

        /// <summary>
        /// A null item returns early and leaves the previous content and _detailItem in place.
        /// </summary>
        public void SetContext(EventDetailItem detailItem)
        {
            if (detailItem == null)
            {
                return;
            }

            _detailItem = detailItem;

            HeaderImg = detailItem.HeaderImage;
            // Protocol-relative YouTube embed sources are given an explicit https scheme; other
            // src values are left unchanged.
            HtmlBody = detailItem.Html?.Replace("src=\"//www.youtube", "src=\"https://www.youtube");
            Subtitle = detailItem.Title;
            Images = detailItem.Images;
            detailItem = null;

            // Starts the network activity indicator; OnFinishedLoading holds the matching release
            // call.
            CrossDevice.Current.RequestNetworkIndicator();
        }

        /// <summary>
        /// Each setter goes through SetProperty, so bound views see the cleared values; _detailItem
        /// is not reset, so SaveEventCommand still uses the last item.
        /// </summary>
        public void ClearData()
        {
            HeaderImg = null;
            HtmlBody = null;
            Subtitle = null;
            Images = null;
        }

        private MvxCommand<object> _sizeChangedCommand;
        public ICommand SizeChangedCommand
        {
            get
            {
                // EventsDetailItemPage binds this through an EventToCommandBehavior on
                // SizeChanged, whose converter turns the event arguments into the command
                // parameter.
                _sizeChangedCommand = _sizeChangedCommand ?? new MvxCommand<object>(ReCalculateImageGridview);
                return _sizeChangedCommand;
            }
        }

        private MvxCommand _saveEventCommand;
        public ICommand SaveEventCommand
        {
            get
            {
                _saveEventCommand = _saveEventCommand ?? new MvxCommand(SaveEvent);
                return _saveEventCommand;
            }
        }

        private void SaveEvent()
        {
            // _detailItem is null until SetContext has received a non-null item.
            _platformService.AddToCalendar(_detailItem);
        }

        private void OpenImageCarouselView(object obj)
        {
            // The list travels to the carousel as a JSON string alongside the tapped URL; a
            // parameter that is not a string yields a null selectedImage.
            var images = JsonConvert.SerializeObject(Images);
            var imageUrl = obj as string;

            ShowViewModel<ImageCarouselViewModel>(new
            {
                imagesToShow = images,
                selectedImage = imageUrl
            });
        }

        private void ReCalculateImageGridview(object arg)
        {
            // Arguments of any other type are ignored and leave all sizes unchanged.
            var info = arg as SizeChangedInfoEventArgs;
            if (info == null)
                return;

            if (Images == null || Images.Count == 0)
            {
                // With no images the grid collapses to zero height, and the tile sizes keep their
                // previous values.
                HeightRequest = 0;
                return;
            }

            if (IsPhone)
            {
                // Example: width 360 gives a tile 300 wide and 200 high, so three images need 3 ×
                // (200 + 10) + 15 = 645.
                if (info.Width > 0)
                {
                    ImageSizeWidth = info.Width - PhoneHorizontalMargin;
                }

                // Tiles keep a 3:2 width-to-height ratio.
                ImageSizeHeight = 2 * ImageSizeWidth / 3;

                if (Images != null)
                {
                    HeightRequest = (Images.Count * (ImageSizeHeight + RowSpacing)) + ExtraMargin;
                }

            }
            else
            {
                // Example: landscape width 1024 gives tiles (1024 − 160) / 4 = 216 wide and 144
                // high; nine images fill 3 rows, so 3 × 154 + 15 = 477.
                var imageColumn = info.PortraitMode ? 2 : 4;
                if (info.Width > 0)
                {
                    var width = info.Width - HorizontalMarginAndColumnSpacing;
                    ImageSizeWidth = width / imageColumn;
                }

                ImageSizeHeight = 2 * ImageSizeWidth / 3;

                // the last item may have less images than others
                if (Images != null)
                {
                    // Rounded up, so a partial last row counts: 8 photos in 4 columns give 2
                    // rows, 9 give 3.
                    var rowCount = (Images.Count + imageColumn - 1) / imageColumn;

                    HeightRequest = (rowCount * (ImageSizeHeight + RowSpacing)) + ExtraMargin;
                }
            }
        }

        private void OnFinishedLoading()
        {
            CrossDevice.Current.ReleaseNetworkIndicator();
        }
    }
}
