/*
 * Full-screen viewer for a list of image URLs with a "current / total" counter. Init receives the
 * URLs as a JSON string array along with the URL to start at. It builds one
 * CarouselViewImageSource per URL and remembers the start index. The index is applied to Position
 * when the view's appearing command runs, and every Position change rewrites the counter.
 */
using System;
using Quavirel.Plugin.Device;
using Xamarin.Forms;
using MvvmCross.Core.ViewModels;
using MvvmCross.Forms.Presenter.Core;
using System.Windows.Input;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RaldaNix.MyDealer.Core
{
    public class ImageCarouselViewModel : MvxBaseViewModel
    {
        public string TextBackButton => Translations.Back;

        private List<CarouselViewImageSource> _images = new List<CarouselViewImageSource>();
        public List<CarouselViewImageSource> Images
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

        private int _position;
        public int Position 
        {
            get
            {
                return _position;
            }
            set
            {
                SetProperty(ref _position, value);
                UpdateNumberOfTotal();
            }
        }

        private string _numberOfTotalImages;
        public string NumberOfTotalImages
        {
            get
            {
                return _numberOfTotalImages;
            }
            set
            {
                SetProperty(ref _numberOfTotalImages, value);
            }
        }

        private bool _disposeChildren;
        public bool DisposeChildren
        {
            get
            {
                return _disposeChildren;
            }
            set
            {
                SetProperty(ref _disposeChildren, value);
            }
        }

        private MvxCommand _backCommand;
        public ICommand BackCommand
        {
            get
            {
                _backCommand = _backCommand ?? new MvxCommand(() =>
                {
                    DisposeChildren = true;
                    CloseModal(this);
                });
                return _backCommand;
            }
        }

        private MvxCommand<object> _onAppearingCommand;
        public ICommand OnAppearingCommand
        {
            get
            {
                _onAppearingCommand = _onAppearingCommand ?? new MvxCommand<object>((object info) =>
                {
                    // Sets Position here rather than in Init, once the view is showing; this also
                    // fills the counter for the first time.
                    Position = _selectedImageIndex;
                });
                return _onAppearingCommand;
            }
        }

        private int _selectedImageIndex;

        public ImageCarouselViewModel(IModelFacade modelFacade)
            :base(modelFacade)
        {
        }

        public void Init(string imagesToShow, string selectedImage)
        {
            try {
                // The string comes from NewsDetailItemViewModel, which serializes its Images list;
                // bad JSON or a null list ends in the empty catch with no images added.
                var imageList = JsonConvert.DeserializeObject<List<string>>(imagesToShow);
                foreach (var acUrl in imageList)
                {
                    Images.Add(new CarouselViewImageSource(acUrl));
                }

                if (!String.IsNullOrEmpty(selectedImage))
                {
                    // FindIndex compares Url exactly and gives -1 when no image matches; an empty
                    // selectedImage keeps index 0.
                    _selectedImageIndex = Images.FindIndex(x => x.Url == selectedImage); 
                }
            } catch(Exception) 
            {
            }
        }

        void UpdateNumberOfTotal()
        {
            // Position is zero-based, so position 2 of 5 images shows "3 / 5".
            int currentNumber = Position + 1;
            NumberOfTotalImages = currentNumber + " / " + Images.Count;
        }
    }
}
