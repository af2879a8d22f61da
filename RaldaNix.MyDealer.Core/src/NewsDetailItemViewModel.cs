/*
 * Holds one news article for display: header image, HTML body, subtitle and a grid of gallery
 * images. NewsDetailViewModel creates it, fills it with SetContext and calls ClearData when
 * leaving. When the view reports a size change, ReCalculateImageGridview resizes the image cells
 * to a 3:2 shape and sets the grid height. Tapping an image opens ImageCarouselViewModel at that
 * image.
 */
using System;
using System.Collections.Generic;
using Quavirel.Plugin.Device;
using Xamarin.Forms;
using MvvmCross.Core.ViewModels;
using MvvmCross.Forms.Presenter.Core;
using System.Windows.Input;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Linq;

namespace RaldaNix.MyDealer.Core
{
    public class NewsDetailItemViewModel : MvxBaseViewModel
    {
        public string TextReadMore => Translations.ReadMore;

        private string _htmlBody;
        public string HtmlBody 
        {
            get
            {
                return _htmlBody;
            }
            set
            {
                SetProperty(ref _htmlBody, value);
            }
        }

        private string _headerImg;
        public string HeaderImg
        {
            get
            {
                return _headerImg;
            }
            set
            {
                SetProperty(ref _headerImg, value);
            }
        }

        private string _subtitle;
        public string Subtitle 
        {
            get
            {
                return _subtitle;
            }
            set
            {
                SetProperty(ref _subtitle, value?.Remove("<p>")?.Remove("</p>"));
            }
        }
        
        private List<string> _images;
        public List<string> Images
        {
            get
            {
                return _images;
            }
            set
            {
                SetProperty(ref _images, value);
            }
        }

        private const int ImageHeight = 150;
        private double _imageSizeWidth = 250;
        public double ImageSizeWidth
        {
            get { return _imageSizeWidth; }
            set 
            {
                SetProperty(ref _imageSizeWidth, value);
            }
        }

        private double _imageSizeHeight = 150;
        public double ImageSizeHeight
        {
            get { return _imageSizeHeight; }
            set
            {
                SetProperty(ref _imageSizeHeight, value);
            }
        }

        private double _heightRequest = 300;
        public double HeightRequest
        {
            get { return _heightRequest; }
            set
            {
                SetProperty(ref _heightRequest, value);
            }
        }

        private const int RowSpacing = 10;
        private const int HorizontalMarginAndColumnSpacing = 160;
        private const int PhoneHorizontalMargin = 60;
        private const int ExtraMargin = 15;
        public Thickness ImageGridMargin => IsPhone
                                                ? new Thickness(30, 20, 30, 0)
                                                : new Thickness(50, 20, 50, 0);

        public bool IsPhone => Device.Idiom == TargetIdiom.Phone;

        private MvxCommand<string> _itemSelectedCommand;
        public ICommand ItemSelectedCommand
        {
            get
            {
                _itemSelectedCommand = _itemSelectedCommand ?? new MvxCommand<string>(OpenImageCarouselView);
                return _itemSelectedCommand;
            }
        }

        private void OpenImageCarouselView(object obj)
        {
            // Navigation parameters travel as strings, so the list is sent as JSON and
            // ImageCarouselViewModel.Init parses it back.
            var imagesToBundle = JsonConvert.SerializeObject(Images);
            var selectedImageToShow = obj as string;
            ShowViewModel<ImageCarouselViewModel>(new { imagesToShow = imagesToBundle, selectedImage = selectedImageToShow });
        }

        private MvxCommand<object> _sizeChangedCommand;
        public ICommand SizeChangedCommand
        {
            get
            {
                _sizeChangedCommand = _sizeChangedCommand ?? new MvxCommand<object>(ReCalculateImageGridview);
                return _sizeChangedCommand;
            }
        }

        private void ReCalculateImageGridview(object arg)
        {
            var e = arg as SizeChangedInfoEventArgs;
            if (e == null)
            {
                return;
            }

            // With no images the grid collapses to height 0.
            if(Images == null || Images.Count == 0)
            {
                HeightRequest = 0;
                return;
            }

            if (IsPhone)
            {
                if (e.Width > 0)
                {
                    // On a phone there is one image per row. E.g. width 390 gives 330 × 220 cells,
                    // and 3 images give 3 × (220 + 10) + 15 = 705. A width of 0 or less keeps the
                    // previous cell width.
                    ImageSizeWidth = e.Width - PhoneHorizontalMargin;
                }
                ImageSizeHeight = (2 * ImageSizeWidth) / 3;

                if (Images != null)
                {
                    HeightRequest = ((Images.Count) * (ImageSizeHeight + RowSpacing) + ExtraMargin);
                }
            }
            else
            {
                // On a tablet there are 2 columns in portrait and 4 in landscape. E.g. portrait
                // width 1000 gives (1000 − 160) / 2 = 420 × 280 cells.
                int cols = e.PortraitMode ? 2 : 4;
                if (e.Width > 0)
                {
                    var width = e.Width - HorizontalMarginAndColumnSpacing;
                    ImageSizeWidth = width / cols;
                }
                ImageSizeHeight = (2 * ImageSizeWidth) / 3;
                if (Images != null)
                {
                    // Integer division plus one row: 5 images in 2 columns give 3 rows and a
                    // height of 3 × (280 + 10) + 15 = 885; 4 images also give 3 rows.
                    int rows = ((Images.Count) / cols) + 1;
                    HeightRequest = rows * (ImageSizeHeight + RowSpacing) + ExtraMargin;
                }
            }
        }

        public NewsDetailItemViewModel(IModelFacade modelFacade)
            : base(modelFacade)
        {
        }

        public void SetContext(NewsDetailItem detailItem)
        {
            // A null item leaves all fields as they were.
            if (detailItem == null)
            {
                return;
            }
            HeaderImg = detailItem.HeaderImage;
            // Protocol-relative YouTube src attributes are rewritten with an explicit https
            // scheme.
            HtmlBody = detailItem.Html?.Replace("src=\"//www.youtube", "src=\"https://www.youtube");
            Subtitle = detailItem.Title;
            Images = detailItem.Images;
            detailItem = null;
            CrossDevice.Current.RequestNetworkIndicator();
        }

        public void ClearData()
        {
            HeaderImg = null;
            HtmlBody = null;
            Subtitle = null;
            Images = null;
        }    
    }
}
